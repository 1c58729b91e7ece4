/*
 * Kind of DC measurement in ICuDCResult.DCType: six consecutive codes starting with Length at 0.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum DCType
    {
        Length = 0,            
        Delay = 1,                
        DelaySkew = 2,            
        LoopResistance = 3,    
        UnbalancedResistance = 4,
        UnbalancedResistanceP2P = 5
    };
}
