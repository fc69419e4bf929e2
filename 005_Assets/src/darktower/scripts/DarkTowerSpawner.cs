/*
 * Runs a timed floor of enemy waves that is shared over Photon. The master client broadcasts state
 * changes through the BattleInfo RPC. Start resets the floor counters and launches the SpawnWave
 * coroutine on every client. In that loop the master spawns each wave's mobs, all clients wait
 * until no living non-priest enemy remains, and the master advances _currentWave, which other
 * clients receive through OnPhotonSerializeView. Finish is sent when the waves run out, or TimeOut
 * if Update's countdown reaches zero first. StartInit must run before spawning: it fills the spawn
 * point lists and subscribes OnEnemyDeath, which counts kills for the progress bar.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Common.Models.StorageModels.GridStorageItems;
using Common.Helpers;
using Common.Types;
using Obravel.Logger;
using System.Collections.Generic;
using System;
using System.Collections;
using Common;

[RequireComponent(typeof(PhotonView))]
public class DarkTowerSpawner : Photon.MonoBehaviour
{
    [SerializeField]
    Transform bossSpawnParent;
    /// <summary>
    /// Filled from the children of bossSpawnParent in StartInit; the spawning code in this class
    /// reads only the mob list.
    /// </summary>
    List<Vector3> bossSpawnPositions;

    [SerializeField]
    Transform mobSpawnParent;
    List<Vector3> mobSpawnPositions;

    private byte _currentWave;
    /// <summary>
    /// A byte, so the count wraps past 255. On receiving clients it is overwritten by the stream.
    /// </summary>
    private byte _countDeathInFloor;
    /// <summary>
    /// Sum of the mob counts over every wave of the floor, set by InitFloorValue; it is the divisor
    /// of the progress fraction.
    /// </summary>
    private int _countEnemyInFloor = 20;

    /// <summary>
    /// Seconds allowed for the floor, replaced from the floor data. A value of zero or less hides
    /// the timer and disables the countdown.
    /// </summary>
    private float TIME_LIMITED = 60f;
    private float _progress = 1f;
    private bool updateTime = false;
    private float fullTime;

    /// <summary>
    /// While true, OnPhotonSerializeView neither sends nor reads. It is cleared on Start and set
    /// again on Finish and TimeOut.
    /// </summary>
    private bool _isNetworkPause = true;

    /// <summary>
    /// Keeps BlinkEffect(true) to a single call; this class never clears it.
    /// </summary>
    private bool blinkEffectStart = false;

    int CountWave = 0;

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (_isNetworkPause)
            return;

        try
        {
            // Reads must follow the write order, deaths then wave. The byte casts rely on both
            // values being sent as bytes.
            if (stream.isWriting)
            {
                stream.SendNext(_countDeathInFloor);
                stream.SendNext(_currentWave);
            }
            else
            {
                _countDeathInFloor = (byte)stream.ReceiveNext();
                _currentWave = (byte)stream.ReceiveNext();
            }

        }
        catch (Exception e)
        {
            Log.e(e);
        }
    }

    /// <summary>
    /// Sent as a byte; by implicit numbering TimeOut is 2, NextWave 3 and CheckDeath 4. BattleInfo
    /// acts only on Start, Finish and TimeOut.
    /// </summary>
    enum StateSpawnID : byte
    {
        Start = 0,
        Finish = 1,
        TimeOut,
        NextWave,
        CheckDeath
    }

    /// <summary>
    /// Only the master sends, so each state change is broadcast once. PhotonTargets.All includes
    /// the sender, so the master runs BattleInfo too.
    /// </summary>
    private void StartSpawnRPC(byte floor, StateSpawnID state)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("BattleInfo",
                            PhotonTargets.All,
                            floor,
                            (byte)state
                            );
        }
    }

    [PunRPC]
    private void BattleInfo(byte floor, byte states)
    {
        Log.i(string.Format("BattleInfo {0} {1}", floor, states));
        StateSpawnID state = (StateSpawnID)states;

        switch (state)
        {
            case StateSpawnID.Start:
                InitFloorValue(floor);
                _isNetworkPause = false;
				// Stops any running loop first so a restarted floor does not run two SpawnWave
				// loops. Both calls use the string form because only that form can stop a
				// coroutine started by name.
				StopCoroutine ("SpawnWave");
                StartCoroutine("SpawnWave", floor);
                break;

            case StateSpawnID.Finish:
                _isNetworkPause = true;
                updateTime = false;

                UpdateUI(true);
				StopCoroutine ("SpawnWave");
                UIManager.Instance.ShowNotification(Language.GetFormatted("Screens:InfinityTower.Title.FloorCleared", floor), 2, 0);
                InfoGameManager.current.gameObject.SendMessage("OnFinishFloor");
                break;

            case StateSpawnID.TimeOut:
                StopCoroutine("SpawnWave");
                updateTime = false;

                _isNetworkPause = true;

                UpdateUI(true);

                // Unsubscribes, so kills after a timeout are no longer counted; Finish keeps the
                // subscription.
                DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnEnemyDeath, OnEnemyDeath);
                foreach (var item in UnitCollection.GetUnitByType(UnitType.Enemy))
                {
                    if (PhotonNetwork.isMasterClient)
                        PhotonNetwork.Destroy(item.gameObject);
                }

                InfoGameManager.current.gameObject.SendMessage("OnFailFloor");
                break;
        }
    }

    private void InitFloorValue(byte floorNumber)
    {
        // Example: two waves of {A:3, B:2} and {A:4} give _countEnemyInFloor = 9.
        DarkTowerGRSI floorInfo = DarkTowerHelper.GetFloor(floorNumber);

        TIME_LIMITED = floorInfo.Time;
        CountWave = floorInfo.WaveCount;

        _countDeathInFloor = 0;
        _countEnemyInFloor = 0;

        for (byte wave = 0; wave < CountWave; wave++)
        {
            Log.i(string.Format("InitFloor {0} {1}", floorNumber, wave));
            Dictionary<MobType, byte> mobsRNA = DarkTowerHelper.GetMobs(floorNumber, wave);
            foreach (var mob in mobsRNA)
            {
                _countEnemyInFloor += mob.Value;
            }
        }
    }

    private void UpdateUI(bool hide)
    {
        Log.i(string.Format("UpdateUI {0} {1}", hide, TIME_LIMITED));

        if (hide)
        {
            UIManager.Instance.SetLevelProgressVisible(false);
            UIManager.TheMainUI.TowerStats.Visible(false);
            UIManager.TheMainUI.TowerStats.BlinkEffect(false);

            updateTime = false;
            fullTime = 0;
        }
        else
        {
            UIManager.Instance.SetLevelProgress(0);
            UIManager.Instance.SetLevelProgressVisible(TIME_LIMITED > 0);
            UIManager.TheMainUI.TowerStats.Visible(TIME_LIMITED > 0);
            // The countdown runs only for a positive limit, so Update never divides by zero.
            updateTime = TIME_LIMITED > float.Epsilon;

            fullTime = 0;
        }

    }

    public void StartInit()
    {
        mobSpawnPositions = new List<Vector3>();
        foreach (Transform child in mobSpawnParent)
        {
            mobSpawnPositions.Add(child.position);
        }

        bossSpawnPositions = new List<Vector3>();
        foreach (Transform child in bossSpawnParent)
        {
            bossSpawnPositions.Add(child.position);
        }

        DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
    }

    public void StartSpawn(byte floor)
    {
        StartSpawnRPC(DarkTowerRaidGameManager.CurrentFloor, StateSpawnID.Start);
    }

    private void RndResort()
    {
        // Reorders the points with a random comparison, so each mob type takes a different
        // selection of the first positions.
        mobSpawnPositions.Sort((a, b) => { return UnityEngine.Random.Range(-1, 2); });
    }

    private bool HaveLifeUnit()
    {
        foreach (var item in UnitCollection.GetUnitByType(UnitType.Hero))
        {
            if (!item.IsDead)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Clamps the rounded average user level plus Delta into [MinLevel, MaxLevel]. Example: average
    /// 12.4 and Delta 3 round to 15; with MaxLevel 14 the result is 14.
    /// </summary>
    private byte GetMobLevel(DarkTowerMobsGRSI info)
    {
        return (byte)Mathf.Min(Mathf.Max((int)info.MinLevel, Mathf.RoundToInt(DarkTowerRaidGameManager.AvgUserLevel + info.Delta)), (int)info.MaxLevel);
    }

    private IEnumerator SpawnWave(byte floorNumber)
    {
        Log.i("SpawnWave {0}", floorNumber);
        updateTime = false;
        UpdateUI(true);

        PhotonNetwork.UsePrefabCache = true;

        // Two seconds with the UI hidden before the timer appears.
        yield return new WaitForSeconds(2.0f);

        UpdateUI(false);

        _currentWave = 0;
        while (_currentWave < CountWave)
        {
            yield return new WaitForSeconds(1.0f);
            if (PhotonNetwork.isMasterClient)
            {
                StartSpawnWave(floorNumber, _currentWave);
            }

            yield return new WaitForSeconds(1f);
            // Every client polls here. Non-master clients then depend on the synced _currentWave
            // to leave the outer loop.
            while (HaveLifeEnemy())
            {
                yield return new WaitForSeconds(0.5f);
            }

            if (PhotonNetwork.isMasterClient)
            {
                _currentWave++;
            }
        }

        // Only the master's call actually broadcasts Finish.
        StartSpawnRPC(DarkTowerRaidGameManager.CurrentFloor, StateSpawnID.Finish);
    }

    private bool HaveLifeEnemy()
    {
        foreach (var item in UnitCollection.GetUnitByType(UnitType.Enemy))
        {
            // Acultist priests are ignored, so a wave counts as cleared while priests are still
            // alive. The cast assumes every Enemy unit is a BaseEnemy.
            if (((BaseEnemy)item).mobType != MobType.AcultistPriest &&
                !item.IsDead)
                return true;
        }


        return false;
    }


    private void StartSpawnWave(byte floorNumber, byte wave)
    {
        Log.i("StartSpawnWave {0} {1}", floorNumber, wave);
        Dictionary<MobType, byte> mobsRNA = DarkTowerHelper.GetMobs(floorNumber, wave);
        foreach (var pair in mobsRNA)
        {
            DarkTowerMobsGRSI mobInfo = DarkTowerHelper.GetDarkTowerMobs(new FloorMobType(floorNumber, pair.Key));

            RndResort();
            // Mob i uses the i-th shuffled point, so a type's count must not exceed the number of
            // mob spawn children. The level goes to the spawned object as instantiation data.
            for (int i = 0; i < pair.Value; i++)
            {
                PhotonNetwork.InstantiateSceneObject(pair.Key.ToString(), mobSpawnPositions[i], Quaternion.identity, 0, new object[] { GetMobLevel(mobInfo) });
            }

        }
    }

    private void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        BaseEnemy enemy = (BaseEnemy)notification.sender;
        if (enemy.mobType == MobType.AcultistPriest)
            return;

        _countDeathInFloor++;
        // Example: 3 kills out of 9 set the progress to about 0.33.
        UIManager.Instance.SetLevelProgress((float)_countDeathInFloor / (float)_countEnemyInFloor);
    }


    private void UpdateProgress()
    {
        // Remaining seconds are the limit times the clamped progress, rounded up: 60 s at a
        // progress of 0.25 shows 15.
        UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(Mathf.CeilToInt(TIME_LIMITED * Mathf.Clamp01(_progress)));
        if (_progress < 0.1f && !blinkEffectStart)
        {
            blinkEffectStart = true;
            UIManager.TheMainUI.TowerStats.BlinkEffect(true);
        }
    }

    private void Update()
    {
        if (updateTime)
        {
            fullTime += Time.deltaTime;
            // fullTime accumulates frame time. Example: after 45 s of a 60 s limit, _progress is
            // 0.25.
            _progress = 1 - (fullTime / TIME_LIMITED);

            UpdateProgress();

            if (_progress <= 0)
            {
                // Cleared first so TimeOut is requested only once. On non-master clients the RPC
                // call does nothing, so only the master's timer ends the floor.
                updateTime = false;
                StartSpawnRPC(DarkTowerRaidGameManager.CurrentFloor, StateSpawnID.TimeOut);
            }
        }
    }
}
