/*
 * Interface choice shared by ICuLimit and ICuTestSettings; zero, the default, is Limit_Channel.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperLimitInterface
    { 
        Limit_Channel = 0,
        Limit_Link = 1,
        Limit_PatchCord = 2,
    }
}
