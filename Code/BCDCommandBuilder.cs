using System;

namespace WPT_BackChannelDataComponent
{
    /// <summary>
    /// Builds the back-channel commands that the gateway carries to the nodes.
    /// </summary>
    public class BCDCommandBuilder
    {
        /// <summary>
        /// Queues a set-point limit command for the node, or, when the node ID is 0, for each node of the group.
        /// </summary>
        public bool ChangeSetPointLimit(int intNodeID, int intNodeGroupID, int intLowLimit, int intHighLimit)
        {
            DBComponents objDBComponents = new DBComponents();
            WPT_Common objCommon = new WPT_Common();
            if (intNodeID != 0)
            {
                objDBComponents.QueueCommand(intNodeID, objCommon.constintCmdSetpointLimit, intLowLimit, intHighLimit, null);
                return true;
            }
            foreach (int intGroupNodeID in objDBComponents.GetGroupNodeIDs(intNodeGroupID))
            {
                objDBComponents.QueueCommand(intGroupNodeID, objCommon.constintCmdSetpointLimit, intLowLimit, intHighLimit, null);
            }
            return true;
        }
    }
}
