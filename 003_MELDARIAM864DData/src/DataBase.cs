using System.Xml.Serialization;
using System.IO;
using MELDARIA.WPFHelper;
using Microsoft.Win32;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// データオブジェクトの基底クラス
	/// </summary>
	public abstract class DataBase
	{
		#region メソッド

		/// <summary>
		/// バイナリ入力
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nFileVersion"></param>
		public abstract void FileLoad(Stream ms, uint nFileVersion);

		/// <summary>
		/// バイナリ出力
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="nFileVersion"></param>
		public abstract void FileSave(Stream ms, uint nFileVersion);


		#endregion
	}
}
