using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 画面の表示状態と位置・サイズ(M864DAppSettings に保存される)を画面の種類で引く
    /// 一覧に無い種類は既定値で作って一覧の末尾に加える
    /// </summary>
    public class ViewSettings
    {
        /// <summary>
        /// Created eagerly; the private constructor prevents other instances.
        /// </summary>
        private static readonly ViewSettings _Instance = new ViewSettings();

        public static ViewSettings Instance
        {
            get { return _Instance; }
        }

        private ViewSettings()
        {
        }

        /// <summary>
        /// Returns the first entry of that kind. An unknown kind gets a default entry appended to
        /// the settings list, so later calls return that same object.
        /// </summary>
        public ViewStateDataObj GetViewStateData(ManagedViewKind nViewKind)
        {
            foreach (ViewStateDataObj obj in M864DAppSettings.GetInstance().ViewStateList)
            {
                if (obj.ViewKind == nViewKind)
                    return obj;
            }
            ViewStateDataObj objNew = new ViewStateDataObj(nViewKind);
            M864DAppSettings.GetInstance().ViewStateList.Add(objNew);
            return objNew;
        }

        /// <summary>
        /// Same find-or-append rule for position and size.
        /// </summary>
        public ViewRectBoundsDataObj GetViewRectData(ManagedViewKind nViewKind)
        {
            foreach (ViewRectBoundsDataObj obj in M864DAppSettings.GetInstance().ViewRectList)
            {
                if (obj.ViewKind == nViewKind)
                    return obj;
            }
            ViewRectBoundsDataObj objNew = new ViewRectBoundsDataObj(nViewKind);
            M864DAppSettings.GetInstance().ViewRectList.Add(objNew);
            return objNew;
        }
    }
}
