using System;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// The &lt;reveals&gt; element of a HapiPan; nothing reads its content.
    /// </summary>
    [Serializable()]
    public class Reveals
    {
    }
}
