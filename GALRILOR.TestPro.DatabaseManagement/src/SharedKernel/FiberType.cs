namespace GALRILOR.TestPro.SharedKernel
{
    /// <summary>
    /// Fiber type as a trace file stores it: the number of the ITU-T recommendation.
    /// </summary>
    public enum FiberType : short
    {
        MultiMode_G651 = 651,
        SingleMode_G652 = 652
    }
}
