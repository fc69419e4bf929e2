/*
 * Rhino network boss behaviour, with only the nameplate changed to its localized mammoth text.
 */
using Common;
public class MammothNetworkBoss : RhinoNetworkBoss
{
    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.MammothBoss");
    }
}
