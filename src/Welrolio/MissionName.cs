/*
 * Names the game's missions and scenes in a fixed order. The prison areas come first, then the two
 * failure endings, and the success ending is last.
 */
namespace Welrolio
{
    public enum MissionName
    {
        MissionInlet, //入口
        MissionRoom, //宿舍
        MissionDiningRoom, //餐厅
        MissionClinic, //诊所
        MissionSuperintendentRoom, //典狱长室
        MissionWorkshop, //工作坊
        MissionBrigRoom, //禁闭室
        SecondFloorPassage1, //二层走廊1
        SecondFloorPassage2, //二层走廊2
        MissionMonitoRoom, //监视室
        MissionPlayground, //室外广场
        MissionFail1, //失败1
        MissionFail2, //失败2
        MissionSucceed, //成功
    }
}
