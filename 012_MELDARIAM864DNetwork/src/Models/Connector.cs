namespace MELDARIA.M864D.Network.Models
{
    //!< デバイス回復List.Status用ステータス
    enum WRITESTATUS
    {
        /// <summary>
        /// Values are explicit and not contiguous. New members must not reuse 0, 1 or 11.
        /// </summary>
        WSOK = 0, //!< ok
        WSDISABLED = 1, //!< プロテクト期間外
        WSNG = 11 //!< NG
    };

    //!< 制御コマンド群
    enum CTRLCMD
    {
        CC_RESET = 0,		//!< リセット
        CC_TEST_START,		//!< 計測開始
        CC_TEST_STOP		//!< 計測終了
    };
    //!< 制御リストのステータス群
    enum CTRLSTATUS
    {
        CSOK = 0,			//!< 正常終了
        CSFORBIDDEN			//!< 禁止された状態で、実行に失敗
    };
}
