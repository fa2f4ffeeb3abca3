using System;
using MMO.Client.Unity.World.Objects;
using MMO.Common.World.SceneObjectTypes;

namespace MMO.Server.World.Objects
{
    // A capture point of the domination rules: the server replicates its owner and the capture's progress
    public class DominationPoint : SceneObjectWrapper
    {
        public string m_name;

        [SynchProperty]
        public int teamId;

        [SynchProperty]
        public int captureTeam;

        [SynchProperty]
        public float captureProgress;

        public Action<float> onChangeCaptureProgress;
        public Action<int> onChangeTeam;

        protected override void OnPropertyChanged(string strName)
        {
            if (strName == "captureProgress" && onChangeCaptureProgress != null)
                onChangeCaptureProgress(captureProgress);
            if (strName == "teamId" && onChangeTeam != null)
                onChangeTeam(teamId);
        }
    }

    // The battle zone that closes in: the safe zone it is going to, and where its edge is now
    public class GameZone : SceneObjectWrapper
    {
        [SynchProperty]
        public float targetCenterX;

        [SynchProperty]
        public float targetCenterY;

        [SynchProperty]
        public float targetRadius;

        [SynchProperty]
        public float centerX;

        [SynchProperty]
        public float centerY;

        [SynchProperty]
        public float radius;
    }
}
