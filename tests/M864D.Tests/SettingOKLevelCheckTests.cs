using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using Xunit;

namespace M864D.Tests
{
    public class SettingOKLevelCheckTests
    {
        [Fact]
        public void PresetAndContactSettings_RefuseOKOnlyBelowTheirLevel()
        {
            DataStatic ds = DataStatic.Instance;
            ProtectionLevel nStore = ds.GetSecurityLevel(SecurityTarget.Store);
            ProtectionLevel nConfig = ds.GetSecurityLevel(SecurityTarget.Config);
            bool bOn = ds.IsUserLevelOn();
            ProtectionLevel nLogon = DataDynamic.UserLogonLevel;
            try
            {
                ds.SetUserLevelOn(true);
                ds.SetSecurityLevel(SecurityTarget.Store, ProtectionLevel.Mid);
                ds.SetSecurityLevel(SecurityTarget.Config, ProtectionLevel.Mid);
                var preset = new PresetSettingViewModel();
                var contact = new ContactSettingViewModel(false);

                // MainWindow と同じく、ログオンレベルが保存レベル以上なら OK できる
                DataDynamic.UserLogonLevel = ProtectionLevel.High;
                Assert.True(preset.CanOKExecute());
                Assert.True(contact.CanOKExecute());

                DataDynamic.UserLogonLevel = ProtectionLevel.Low;
                Assert.False(preset.CanOKExecute());
                Assert.False(contact.CanOKExecute());

                // Ch名の欄は Dispose までレベルの変更を受け取る
                var name = new ChNameLabelViewModel(ChannelInfo.GetChannelInfo(ChKind.MonoInput, 1), true);
                int nNotices = 0;
                name.PropertyChanged += (s, e) => nNotices += (e.PropertyName == "IsEnabledCtrl") ? 1 : 0;
                ds.SetSecurityLevel(SecurityTarget.Config, ProtectionLevel.High);
                Assert.False(name.IsEnabledCtrl);
                name.Dispose();
                ds.SetSecurityLevel(SecurityTarget.Config, ProtectionLevel.Mid);
                Assert.Equal(1, nNotices);
            }
            finally
            {
                DataDynamic.UserLogonLevel = nLogon;
                ds.SetSecurityLevel(SecurityTarget.Store, nStore);
                ds.SetSecurityLevel(SecurityTarget.Config, nConfig);
                ds.SetUserLevelOn(bOn);
            }
        }
    }
}
