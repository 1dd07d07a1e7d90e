using System;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// 錯誤檢查付き資料模型基底物件
    /// (資料模型に錯誤を設定・參照する呼び出し元は無く、錯誤は檢視模型側 ErrorCheckDataViewModelBase で持つ)
    /// </summary>
    [Serializable]
    public abstract class ErrorCheckDataModelBase : DataModelBase
    {
    }
}
