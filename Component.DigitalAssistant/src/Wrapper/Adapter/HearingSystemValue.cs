/*
 * Pairs a left and a right value of the same type. The conversions build new instances instead of
 * changing this one.
 */
using System;

namespace Component.DigitalAssistant.Wrapper.Adapter
{
    public class HearingSystemValue<T>
    {
        public T LeftHearingSystemValue { get; set; }
        public T RightHearingSystemValue { get; set; }

        /// <summary>
        /// ToString on a null side value throws NullReferenceException.
        /// </summary>
        public HearingSystemValue<string> ToStringValue() => new HearingSystemValue<string>
        {
            LeftHearingSystemValue = LeftHearingSystemValue.ToString(),
            RightHearingSystemValue = RightHearingSystemValue.ToString()
        };

        /// <summary>
        /// Convert.ToInt32 turns null into 0 and throws FormatException for non-numeric strings.
        /// </summary>
        public HearingSystemValue<int> ToIntValue() => new HearingSystemValue<int>
        {
            LeftHearingSystemValue = Convert.ToInt32(LeftHearingSystemValue),
            RightHearingSystemValue =  Convert.ToInt32(RightHearingSystemValue)
        };
    }
}
