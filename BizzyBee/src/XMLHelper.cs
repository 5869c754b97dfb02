/*
 * Builds content asset paths for stage XML by appending a number to a fixed prefix, so 3 gives
 * Stages/FlowersStage3 or Stages/StageMap3.
 */
namespace BizzyBee
{
    public class XMLHelper
    {
        //Example:  Stages/FlowersStage1
        public static string GetFlowerContentXMLFileName (int stageNumber)
        {
            return @"Stages/FlowersStage" + stageNumber.ToString();
        }

        //Example:  Stages/StageMap1
        public static string GetStageSetFlowerContentXMLFileName(int StageSet)
        {
            return @"Stages/StageMap" + StageSet.ToString();
        }
    }
}
