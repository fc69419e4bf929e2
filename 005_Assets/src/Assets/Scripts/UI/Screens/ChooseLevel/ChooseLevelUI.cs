/*
 * Runs the level chooser popup. On Awake it shows a loading alert and requests castle level info.
 * The response is deserialized into a list, and LoadLevels builds one ChooseLevelItem row per
 * level, marking the current floor as selected. Picking a row or submitting a typed floor number
 * sends the elevator to that floor and closes the popup. Only those paths set changingLevel, and
 * OnDestroy calls the hero's ForcePositionStop only when it is unset. Focusing the text input
 * shifts the group list down until the on-screen keyboard goes away.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

using Obravel.Common.Unity3d.UI;


using Common.Operations.DataTransferObjects;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common;

public class ChooseLevelUI : MonoBehaviour
{
    public GameObject levelItems;
    public GameObject levelItemPrefab;

    public UIInput levelInput;
    public GameObject levelInputBack;

    private ChooseLevelItem selectedItem;

    bool changingLevel;

    void Awake()
    {
        changingLevel = false;

        // The success and failure callbacks both hide this loading alert; on failure no rows are
        // built.
        AlertManager.ShowLoadingAlert(null, 30);

        Operations.CastleLevelInfoOp.SendRequest(LevelsInfoLoaded, new CastleLevelInfoRequest(), LevelInfoLoadedFail);
    }

    void Start()
    {
        if (EffectsManager.instance != null) EffectsManager.instance.PlaySFX("OpenMenuSFX");
    }

    void OnDestroy()
    {
        if (!changingLevel) Hero.Unit.ForcePositionStop();
    }

    private void LevelInfoLoadedFail(short returnCode)
    {
        AlertManager.HideAlert();
    }

    private void LevelsInfoLoaded(CastleLevelInfoResponse response)
    {
        AlertManager.HideAlert();

        List<CastleLevelInfoResponseData> list = new List<CastleLevelInfoResponseData>();
        foreach (Dictionary<byte, object> data in response.Levels)
        {
            CastleLevelInfoResponseData cast = CastleLevelInfoResponseData.Deserialize(data);
            list.Add(cast);
        }

        LoadLevels(list);
    }

    public void LoadLevels(List<CastleLevelInfoResponseData> levels)
    {
        int j = 0;
        foreach (CastleLevelInfoResponseData data in levels)
        {
            ChooseLevelItem item = UIManager.AddUIObjectScaled(levelItemPrefab, levelItems).GetComponent<ChooseLevelItem>();
            // The player cap comes from the current Photon room, so a row shows as full once its
            // count reaches that room's maxPlayers.
            item.Set(data.CastleLevel, data.Count, data.FriendCount, PhotonNetwork.room.maxPlayers, data.CastleLevel == Elevator.CurrentFloor);
            // Rows stack downward 100 units apart starting at y=20, so the first row sits at 20,
            // the second at -80 and the third at -180.
            item.transform.localPosition = new Vector3(0, 20 - (100 * j++), -0.1f);
            item.chooseUI = this;

            if (data.CastleLevel == Elevator.CurrentFloor)
            {
                selectedItem = item;
            }
        }
    }

    public void SelectItem(ChooseLevelItem item)
    {
        // Passing the item that is already selected skips the highlight swap but still moves the
        // elevator.
        if (item != selectedItem)
        {
            if (selectedItem != null) selectedItem.Selected = false;

            item.Selected = true;
            selectedItem = item;
        }

        // This is set before the popup closes so that OnDestroy skips ForcePositionStop.
        changingLevel = true;
        Elevator.Instance.GoToFloor(item.level);

        PopUpController.ClosePopUp(false);
    }

    private void CloseButtonClick()
    {
        PopUpController.ClosePopUp(false);
    }
	
	[SerializeField]
	public GameObject _groupList;

    private void EnterButtonClicked()
    {
        if (!levelInput.selected)
        {
            levelInput.selected = true;
            levelInputBack.SetActive(true);

            Vector3 pos = _groupList.transform.localPosition;
            // The list moves to y=-72 while the input is active; WaitKeyboardClose and
            // OkButtonClick put it back at -30.
            _groupList.transform.localPosition = new Vector3(pos.x, -72, pos.z);

            StartCoroutine(WaitKeyboardClose());
        }
    }

    private IEnumerator WaitKeyboardClose()
    {
        // Waits 0.1 s, then checks TouchScreenKeyboard.visible once per frame and restores the
        // input and list once it is false.
        yield return new WaitForSeconds(0.1f);

        while (TouchScreenKeyboard.visible)
        {
            yield return new WaitForEndOfFrame();
        }

        levelInput.selected = false;
        levelInputBack.SetActive(false);

        Vector3 pos = _groupList.transform.localPosition;
        _groupList.transform.localPosition = new Vector3(pos.x, -30, pos.z);
    }

    private void OnSubmit()
    {
        levelInputBack.SetActive(false);

        string levelValue = levelInput.text;
        // The field is cleared before the value is parsed, so a rejected entry has to be typed
        // again.
        levelInput.text = string.Empty;

        int refFloor;

        if (int.TryParse(levelValue, out refFloor))
        {
            // The checks run in order: same floor first, then the range 1 to 100; for example, 0
            // or 101 gets the wrong-number alert.
            if (refFloor == Elevator.CurrentFloor)
            {
                AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), string.Format(Language.Get("Screens:ChooseLevel.SameFloorError"), refFloor), OkButtonClick, OnClickSound.SoundType.Click);
            }
            else if (refFloor > 100 || refFloor < 1)
            {
                AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), Language.Get("Screens:ChooseLevel.WrongFloorNumberText"), OkButtonClick, OnClickSound.SoundType.Click);
            }
            else
            {
                changingLevel = true;

                Elevator.Instance.GoToFloor(refFloor);
                PopUpController.ClosePopUp(false);
            }
        }
        else if (levelValue.Length > 0)
        {
            // Text that is not a number gets the same alert, and empty input does nothing.
            AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), Language.Get("Screens:ChooseLevel.WrongFloorNumberText"), OkButtonClick, OnClickSound.SoundType.Click);
        }
    }

    private void OkButtonClick()
    {
        levelInput.selected = false;
        levelInputBack.SetActive(false);

        Vector3 pos = _groupList.transform.localPosition;
        _groupList.transform.localPosition = new Vector3(pos.x, -30, pos.z);

        AlertManager.HideAlert();
    }
}
