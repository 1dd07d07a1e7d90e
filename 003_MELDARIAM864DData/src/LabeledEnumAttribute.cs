using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 列挙値に表示用の名称を付ける属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LabeledEnumAttribute : Attribute
    {
        /// <summary>
        /// Label is fixed here, and the private setter keeps it read-only afterwards.
        /// </summary>
        public LabeledEnumAttribute(string sLabel)
        {
            this.Label = sLabel;
        }

        /// <summary>表示用の名称</summary>
        public string Label { get; private set; }
    }
}
