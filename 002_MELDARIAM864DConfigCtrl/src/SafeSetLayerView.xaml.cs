/*
 * Disables the SAFE SET layer view while the unit is online. It is also disabled when user levels
 * are on and the ChangeSafe security level exceeds the logged-on user's level.
 */
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
	//<!-- SAFE SET用 レイヤー設定ビュー -->
	public partial class SafeSetLayerView : UserControl
	{
    public SafeSetLayerView()
    {
      InitializeComponent();

      if (DataDynamic.IsOnline == true)
      {
        this.IsEnabled = false;
        return;
      }
      else if (DataStatic.Instance.IsUserLevelOn() == true)
      {
        if (DataStatic.Instance.GetSecurityLevel(SecurityTarget.ChangeSafe) > DataDynamic.UserLogonLevel)
        {
          this.IsEnabled = false;
          return;
        }  
      }
      return;
    }
	}
}
