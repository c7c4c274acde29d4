/*
 * Event arguments of the blackboard: a tool picked or put back (BlackBoardItemClick) and a picture
 * dragged (BlackBoardPictureDrag).
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class BlackBoardPainterParam
    {
        public SwitchStatusEnum ItemStatus;
        public Texture2D stamp;
        public Color color;
        public BlackboardItemTypeEnum ItemType;
        public string soundName;
    }

    public class BlackBoardPictureParam
    {
        public SwitchStatusEnum dragStatus;
    }
}
