/*
 * Gives the same CAT 6A channel curves as its base class under a different name, with
 * unbalanced-resistance checking turned on.
 */
namespace Twilight.Module.Core.Recertification
{
    public class CAT6ACHPlusLimitProvider : CAT6ACHLimitProvider
    {
        public override string Name { get { return "CAT 6A Channel (+)"; } }

        public override bool IsUBResistanceApply { get { return true; } }
    }
}
