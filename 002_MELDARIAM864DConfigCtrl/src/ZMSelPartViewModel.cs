/*
 * Wraps each ZMDataObj of a list in its own selection item view model and tracks which item is
 * active. ActiveSelItemChanged is raised when the active item really changes. The first item
 * becomes active in the constructor, before any handler can be attached. Disposing drops all event
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class ZMSelPartViewModel : ViewModelBase
    {
        public event EventHandler ActiveSelItemChanged;

        public List<ZMDataObj> DataObjList { get; private set; }

        public ZMSelPartViewModel(List<ZMDataObj> objDataList)
        {
            try
            {
                this.DataObjList = objDataList;

                ZMSelItemViewModel objViewModel;
                foreach (var obj in DataObjList)
                {
                    objViewModel = new ZMSelItemViewModel(obj);
                    _lstSelItemViewModels.Add(objViewModel);
                }

                // Needs at least one data object. An empty list makes this index throw, and the
                // exception is logged and rethrown.
                this.ActiveSelItem = _lstSelItemViewModels[0];
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!this._IsDisposed)
            {
                if (bDisposing)
                {
                    // Clearing the event drops the references to its subscribers, so this object
                    // no longer holds them.
                    if (this.ActiveSelItemChanged != null)
                    {
                        ActiveSelItemChanged = null;
                    }
                }
            }
            base.OnDispose(bDisposing);
        }

        #region Property



        private ZMSelItemViewModel _ActiveSelItem;
        public ZMSelItemViewModel ActiveSelItem
        {
            get { return _ActiveSelItem; }
            // Three cases: from null, any value is taken and the event fires. A value equal to the
            // current one returns without firing. Any other value replaces the current one and
            // fires.
            set
            {
                if (_ActiveSelItem == null) { _ActiveSelItem = value; }
                else if (_ActiveSelItem.Equals(value)) { return; }

                _ActiveSelItem = value;

                if (ActiveSelItemChanged != null) { ActiveSelItemChanged(this, EventArgs.Empty); }

            }
        }

        private ObservableCollection<ZMSelItemViewModel> _lstSelItemViewModels = new ObservableCollection<ZMSelItemViewModel>();
        public ObservableCollection<ZMSelItemViewModel> SelItemViewModels
        {
            get { return _lstSelItemViewModels; }
        }
        #endregion

    }


}
