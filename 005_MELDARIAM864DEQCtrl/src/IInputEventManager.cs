namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// 入力イベントのキャプチャを受け持つビューが実装する
    /// </summary>
    public interface IInputEventManager
    {
        /// <summary>
        /// Exposes the view's InputEventManager through the interface.
        /// </summary>
        InputEventManager InputEventManager { get; }
    }
}
