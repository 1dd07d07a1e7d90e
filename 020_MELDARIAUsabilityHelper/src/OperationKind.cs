namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// 入力操作の段階
    /// </summary>
    public enum OperationKind
    {
        /// <summary>開始(押下)</summary>
        Begin,
        /// <summary>実行中(移動)</summary>
        Now,
        /// <summary>終了(離す)</summary>
        End,
        /// <summary>相対操作の解除</summary>
        Release,
    }
}
