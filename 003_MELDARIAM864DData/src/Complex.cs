/*
 * Holds a complex number as public real part x and imaginary part y, with addition and magnitude.
 */
using System;

namespace MELDARIA.M864D.Data
{
	// 複素数クラス?
	public class Complex
	{
		/* 実数部と虚数部からなるメンバ変数 */
		public double x;
		public double y;
		
		/* 引数無しコンストラクタ*/
		public Complex()
		{
			// The parameterless constructor gives 1 + 0i, not zero.
			x = 1;
			y = 0;
		}
		
		/* 引数ありコンストラクタ */
		public Complex(double _x, double _y)
		{
			x = _x;
			y = _y;
		}
		
		/*
		* オーバーロード演算子
		* c1 + c2
		* というふうに、複素数どおしの足し算が出来るようにする。
		*/
		public static Complex operator + (Complex c1, Complex c2)
		{
			return new Complex(c1.x + c2.x, c1.y + c2.y);
		}
		
		/*
		* 絶対値計算メソッド
		* 絶対値は、xとyを自乗したものを足し合わせて
		* 平方根を開いたもの.
		*/
		public double Abs()
		{
			return Math.Sqrt(x * x + y * y);
		}
	}
}
