using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public class NetworkConst
	{
		// StaticArea & WorkArea
		//
		/// <summary>
		/// エリア番号定数
		/// 
		/// Staticエリア(Staticデータ格納用)
		/// 
		/// SendAreaが255の時は、無条件でSTATICエリアにデータを格納する
		/// ワーキングエリアの値以外(StaticArea(255以外))の場合は、
		/// SendWorkAreaの位置に応じてエリアへ格納される
		/// </summary>
		public const int StaticArea = 0xff;

		/// <summary>
		/// エリア番号定数
		/// 
		/// ワークエリア(フロントパネルの操作などを変更した際、ワーク要求を発行するが、
		/// その際に要求するエリア番号)
		/// </summary>
		public const int WorkArea = 0x00;

        /// <summary>
        /// エリア番号範囲のイテレータメソッド
        /// </summary>
        public static IEnumerable<int> MemoryAreaEnumeration()
        {
            // The static area 0xFF comes first, then areas 0x00 through 0x10 inclusive, which is
            // 18 values in all.
            yield return StaticArea;

            for (int nIndex = 0; nIndex <= 0x10; nIndex++)
            {
                yield return nIndex;
            }
        }
	}
}
