using System;
using System.Windows;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// ドラッグ操作から変化量を求める
    /// </summary>
    public static class ChangeValueHelper
    {
        /// <summary>
        /// 中心の周りを回すドラッグの変化量(時計回りが増加)
        /// 押下位置から現在位置までの回転角を dWeight 度ごとに1カウントとする。
        /// 角度は直前のカウントに近い側へ取るので、半周を超えて回し続けても続けて数える。
        /// </summary>
        /// <param name="ptDown">押下位置</param>
        /// <param name="ptNow">現在位置</param>
        /// <param name="ptCenter">中心</param>
        /// <param name="nPreCount">直前までの変化量</param>
        /// <param name="dWeight">1カウントあたりの角度(度)</param>
        /// <returns>押下時からの変化量</returns>
        public static int GetChangeValue_MoveCircle(Point ptDown, Point ptNow, Point ptCenter, int nPreCount, double dWeight)
        {
            // Atan2 gives -180 to 180 degrees. Screen Y points down, so a growing angle is
            // clockwise on screen.
            double dAngleDown = Math.Atan2(ptDown.Y - ptCenter.Y, ptDown.X - ptCenter.X) * 180.0 / Math.PI;
            double dAngleNow = Math.Atan2(ptNow.Y - ptCenter.Y, ptNow.X - ptCenter.X) * 180.0 / Math.PI;
            double dAngle = dAngleNow - dAngleDown;
            double dPreAngle = nPreCount * dWeight;
            // Example with weight 10 and a previous count of 17 (170 degrees): the raw angle -175
            // is 345 away, so it becomes 185 and gives 18.
            while (dAngle - dPreAngle > 180.0)
            {
                dAngle -= 360.0;
            }
            while (dAngle - dPreAngle < -180.0)
            {
                dAngle += 360.0;
            }
            // The cast truncates toward zero, so a partial step in either direction adds no count.
            // dWeight must be non-zero.
            return (int)(dAngle / dWeight);
        }
    }
}
