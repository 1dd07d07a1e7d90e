using System;
using System.IO;
using MELDARIA.WPFHelper;
using Resources_Dat = MELDARIA.M864D.Data.Properties.Resources;

namespace MELDARIA.M864D.Manager
{
    public partial class FirmUpdateManager
    {
        // 本体側のファームウェア受け取りファイル名
        private const string FIRMWARE_FILE_NAME = "firmware.bin";

        //===========================================================
        // ファームウェアイメージを FTP で送信する。
        // 該当のイメージが無い（空の）場合は false を返す。
        //===========================================================
        private bool SendData(UPDTTYPE nType)
        {
            byte[] aryImage = null;
            // Any type other than these two leaves aryImage null, so it also returns false.
            switch (nType)
            {
                case UPDTTYPE.UPDT_CONVERTER:
                    aryImage = Resources_Dat.converterfirmware;
                    break;
                case UPDTTYPE.UPDT_FIRMWARE:
                    aryImage = Resources_Dat.appfirmware;
                    break;
            }
            if (aryImage == null || aryImage.Length == 0)
            {
                return false;
            }

            // 送信元の一時ファイル（送信成功時に OnFTPSendResult で削除）
            _TempFileName = Path.Combine(_TempPath, FIRMWARE_FILE_NAME);
            // The image goes to a file because the upload reads from a FileStream. An existing
            // file with the same name is overwritten.
            File.WriteAllBytes(_TempFileName, aryImage);
            // Progress is measured in bytes of the image.
            _ProgressHelper = new ProgressHelper(aryImage.Length);

            FTPClient.User = "ftp";
            FTPClient.Password = "<FTP_PASSWORD>";
            // The target is the fixed file name at the root of the unit. Results and progress are
            // reported through the two callbacks.
            FTPClient.UploadFile("ftp://" + TargetIPAddress.ToString() + "/" + FIRMWARE_FILE_NAME,
                new FileStream(_TempFileName, FileMode.Open, FileAccess.Read), OnFTPSendResult, OnFTPSendProcess, false);
            return true;
        }
    }
}
