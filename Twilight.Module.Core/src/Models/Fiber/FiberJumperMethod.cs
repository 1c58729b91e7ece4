/*
 * Reference method by number of jumpers, one to three, with values 0 to 2 and Description text.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;
using System.Reflection;

namespace Twilight.Module.Core.Models.Fiber
{
    public enum FiberJumperMethod
    {
        [Description("One Jumper")]
        OneJumper,
        [Description("Two Jumper")]
        TwoJumper ,
        [Description("Three Jumper")]
        ThreeJumper 
    }
}
