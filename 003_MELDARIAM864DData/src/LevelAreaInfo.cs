/*
 * Provides one shared LevelAreaInfo per level area and channel, built once by the static
 * constructor and looked up by a combined integer key. The key puts the area value above bit 16
 * and the channel in the lower 16 bits, and the same expression is used to fill and to read the
 * dictionary. Instances cannot be constructed from outside, so a given area and channel always
 * yield the same object, and an unknown pair returns null.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// レベルを表示するエリアに関する情報を保持するクラス
	/// </summary>
	public class LevelAreaInfo {
		/// <summary>
		/// 静的なディクショナリ
		/// キーはLevelAreaをshでシフトし、Channelを連結させた値
		/// </summary>
		private static readonly Dictionary<int,LevelAreaInfo> dicLevelAreaInfo = new Dictionary<int, LevelAreaInfo>();

		/// <summary>
		/// LevelAreaInfoを作成します。
		/// </summary>
		/// <param name="nLevelArea">LevelAreaの値</param>
		/// <param name="nChannel">チャンネル(項目として表示している位置)</param>
		private LevelAreaInfo(LevelArea nLevelArea, int nChannel) {
			this.LevelArea = nLevelArea;
			this.Channel = nChannel;
		}

		/// <summary>
		/// 静的コンストラクタ
		/// 生成すべき全てのLevelAreaInfoを生成し、dicLevelAreaInfoに格納する
		/// </summary>
		static LevelAreaInfo() {
			Action<LevelArea> cv = (nLevelArea) => {
				int nAreaChKey;
				foreach (int nChannel in DataConst.MaxChannelEnumeration(nLevelArea)) {
					// E.g. an area whose value is 2 with channel 5 gives 0x20005; keys stay
					// distinct while channels are below 65536.
					nAreaChKey = Convert.ToInt32(nLevelArea) << 16 | nChannel;	// nLevelAreaの値をshでシフトし、nChannelの値を足した数
					dicLevelAreaInfo[nAreaChKey] = new LevelAreaInfo(nLevelArea, nChannel);
				}
			};	// LevelAreaInfoを生成し、dicLevelAreaInfoに格納するAction
			// Only these four areas are registered, so lookups for any other LevelArea return
			// null.
			cv(LevelArea.MonoInput);
			cv(LevelArea.StereoInput);
			cv(LevelArea.RecOutput);
			cv(LevelArea.MonoOutput);
		}

		/// <summary>
		/// LevelAreaInfoのLevelArea要素を取得します
		/// </summary>
		public LevelArea LevelArea { get; private set; }
		/// <summary>
		/// LevelAreaInfoのチャンネル要素を取得します。
		/// </summary>
		public int Channel { get; private set; }
		/// <summary>
		/// LevelAreaInfoのチャンネル番号要素を取得します。
		/// チャンネル番号＝チャンネル＋１
		/// </summary>
		public int ChNo { get { return this.Channel + 1; } }

		/// <summary>
		/// 指定された要素を持つLevelAreaInfoオブジェクトを取得します。
		/// 設定された値に該当するオブジェクトが無い場合は、nullを返します。
		/// </summary>
		/// <param name="nLevelArea">LevelArea要素</param>
		/// <param name="nChannel">Channel要素</param>
		/// <returns>指定された要素を持つLevelAreaInfoオブジェクト</returns>
		public static LevelAreaInfo GetLevelAreaInfo(LevelArea nLevelArea, int nChannel) {
			int nAreaChKey = Convert.ToInt32(nLevelArea) << 16 | nChannel;
			if (!dicLevelAreaInfo.ContainsKey(nAreaChKey)) {
				return null;
			}
			return dicLevelAreaInfo[nAreaChKey];
		}

		/// <summary>
		/// 指定された要素を持つLevelAreaInfoオブジェクトを取得します。
		/// 設定された値に該当するオブジェクトが無い場合は、nullを返します。
		/// </summary>
		/// <param name="nLevelArea">LevelArea要素</param>
		/// <param name="nChannel">Channel要素</param>
		/// <param name="nLR">左右チャンネル要素</param>
		/// <returns>指定された要素を持つLevelAreaInfoオブジェクト</returns>
		public static LevelAreaInfo GetLevelAreaInfo(LevelArea nLevelArea, int nChannel, StereoLR nLR) {
			if (nLevelArea == LevelArea.StereoInput) {
				// Stereo input channels are stored per side, two per stereo channel; e.g. stereo
				// channel 3 with an nLR value of 1 becomes channel 7. Other areas ignore nLR.
				nChannel = nChannel * 2 + (int)nLR;
			}
			return GetLevelAreaInfo(nLevelArea,nChannel);
		}

		/// <summary>
		/// LevelAreaInfoを列挙します。
		/// </summary>
		/// <returns>LevelAreaInfo型の列挙子</returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration() {
			// Enumeration reads the private dictionary, which is written only in the static
			// constructor, so the set of results never changes.
			foreach (LevelAreaInfo nInfo in dicLevelAreaInfo.Values) {
				yield return nInfo;
			}
		}

		/// <summary>
		/// LevelAreaInfoを列挙します。
		/// 指定したLevelAreaに合うインスタンスのみ列挙されます。
		/// </summary>
		/// <param name="nLevelArea">LevelArea型の値</param>
		/// <returns>LevelAreaInfo型の列挙子</returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration(LevelArea nLevelArea) {
			foreach (LevelAreaInfo info in dicLevelAreaInfo.Values) {
				if (info.LevelArea == nLevelArea) {
					yield return info;
				}
			}
		}

		/// <summary>
		/// LevelAreaInfoを列挙します。
		/// 指定したmatch条件に合うインスタンスのみ列挙されます。
		/// List.FindAll(Predicate match)メソッドとほぼ同様の動作をします。
		/// </summary>
		/// <param name="match">検索条件の述語</param>
		/// <returns>LevelAreaInfo型の列挙子</returns>
		public static IEnumerable<LevelAreaInfo> LevelAreaInfoEnumeration(Predicate<LevelAreaInfo> match) {
			// match runs once per instance; a null predicate throws NullReferenceException once
			// enumeration starts.
			foreach (LevelAreaInfo info in dicLevelAreaInfo.Values) {
				if (match(info)) {
					yield return info;
				}
			}
		}
	}
}
