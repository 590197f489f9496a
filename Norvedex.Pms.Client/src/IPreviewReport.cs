/*
 * Contract for producing a sample from a Template plus extra arguments.
 */
using System;

using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public interface IPreviewReport
    {
        void GenerateSample(Template template, params Object[] list);
    }
}
