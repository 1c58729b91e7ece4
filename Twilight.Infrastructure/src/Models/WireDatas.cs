using System.Collections.Generic;

namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// The wires of a wiremap, indexed by wire number; callers also use it as a List&lt;WireData&gt;.
    /// </summary>
    public class WireDatas : List<WireData>
    {
    }
}
