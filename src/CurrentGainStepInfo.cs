// A plain stand-in, kept inside the library, for the gain-step data of the larger program's data
// layer that NovaGain belongs to; it holds only what NovaGain reads.
using System.Collections.Generic;

namespace Nova.DMLayer.Object.ChipCommonData
{
    /// <summary>
    /// 当前gain步骤信息
    /// </summary>
    public class CurrentGainStepInfo
    {
        /// <summary>
        /// gain步骤到该步骤增益的映射
        /// </summary>
        public Dictionary<int, GainStep> GainStepMapping { get; set; } = new Dictionary<int, GainStep>();
    }

    /// <summary>
    /// gain步骤
    /// </summary>
    public class GainStep
    {
        /// <summary>
        /// 当前增益，以小数表示：0.8765即87.65%
        /// </summary>
        public double CurrentGain { get; set; }
    }
}
