/*
 * Describes an animation-driven state that an Agent enters by setting a named animator bool. The
 * free constructor takes the camera mode from isContinuous. The positioned constructor is always
 * continuous, cannot be cancelled and uses FreeLook.
 */
using System;

[Serializable]
public class AgentStat
{
    public string parameterName;
    public bool isContinuous;
    public bool hasProperPosition;
    public PosRot properPosrot;
    public bool isCancelable;

    public Action onEndAction;
    public CameraMode cameraMode;

    public AgentStat(string parameterName, bool isContinuous, bool isCancelable = true )
    {
        this.parameterName = parameterName;
        this.isContinuous = isContinuous;
        this.cameraMode = isContinuous ? CameraMode.FreeLook : CameraMode.ThirdPerson;
        this.hasProperPosition = false;
        this.isCancelable = isCancelable;
    }

    public AgentStat(string parameterName, PosRot posrot)
        {
            this.parameterName = parameterName;
            this.isContinuous = true;
            this.hasProperPosition = true;
            this.properPosrot = posrot;
            this.isCancelable = false;
            cameraMode = CameraMode.FreeLook;
        }
}
