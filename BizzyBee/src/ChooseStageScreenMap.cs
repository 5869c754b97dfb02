/*
 * Names the stage-set files before and after the current one. Each check returns true only when
 * its name is neither null nor empty, so an unset neighbour reads as absent.
 */
using System;
using Microsoft.Xna.Framework;

namespace BizzyBee
{
    public class ChooseStageScreenMap
    {
        public String NextStageSetFileName { get; set; }
        public String PrevStageSetFileName { get; set; }
        public String ThisStageFileName { get; set; }

        public Boolean IsThereAPrevStage()
        {
            if (String.IsNullOrEmpty(PrevStageSetFileName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public Boolean IsThereANextStage()
        {
            if (String.IsNullOrEmpty(NextStageSetFileName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
