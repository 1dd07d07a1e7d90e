/*
 * View model for a channel name label placed around the matrix grid. It gives the label's column,
 * row and spans for a combined layout, its number text, and a colour for its channel kind. It also
 * passes on the safe-target flag from an optional data object and forwards that object's
 * IsSafeTarget notifications.
 */
using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixNameLabelItemViewModel : ChNameViewModelBase, IMatrixItemViewModel, IChangeSafeSettableViewModel
    {
        /// <summary>
        /// The safe data object may be null; then no subscription is made and IsSafeTarget reports
        /// false. Otherwise it must implement INotifyPropertyChanged, or the cast throws and the
        /// error is logged and rethrown.
        /// </summary>
        public MatrixNameLabelItemViewModel(ChannelInfo ci, IChangeSafeSettableData objSafeData)
            : base(ci, false)
        {
            try
            {
                SafeDataObj = objSafeData;
                if (SafeDataObj != null)
                {
                    ((INotifyPropertyChanged)SafeDataObj).PropertyChanged += new PropertyChangedEventHandler(SafeDataObj_PropertyChanged);
                }
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private IChangeSafeSettableData SafeDataObj { get; set; }

        #region IntegratedView
        public int Col
        {
            get
            {
                // Mono output labels go across row 0, since Row falls to its default case for
                // them. Rec output labels sit in column 6, and all other labels in column 0.
                if (this.ChInfo.ChKind == ChKind.MonoOutput)
                {
                    // ViewModel#0 is a space cell
                    return this.ChInfo.ChNo + 1;
                }
                else if (this.ChInfo.ChKind == ChKind.RecOutput)
                {
                    return 6;
                }
                else
                {
                    return 0;
                }
            }
        }

        public int Row
        {
            get
            {
                switch (this.ChInfo.ChKind)
                {
                    case ChKind.MonoInput:
                        return ChInfo.ChNo;
                    // The offset uses Channel: 8 + ChNo + Channel * 2, so ChNo 1 with Channel 0
                    // gives row 9. RowSpan makes this label cover two rows.
                    case ChKind.StereoInput:
                        int offset = ChInfo.Channel * 2;
                        return 8 + ChInfo.ChNo + offset;
                    case ChKind.RecOutput:
                        // Rec output labels: ChNo 1 gives row 14.
                        return 12 + ChInfo.ChNo + 1;
                    default:
                        return 0;
                }
            }
        }

        public int ColSpan
        {
            get
            {
                return 1;
            }
        }

        public int RowSpan
        {
            get
            {
                if (ChInfo.ChKind == ChKind.StereoInput)
                {
                    return 2;
                }
                return 1;
            }
        }

        public string NumberText
        {
            get
            {
                // Both branches give the channel number as plain text, so the row has no effect on
                // the result.
                if (Row == 0)
                {
                    return string.Format("{0}", ChInfo.ChNo);
                }
                return string.Format("{0}", ChInfo.ChNo);
            }
        }

        public System.Windows.Media.Brush ChKindBrush
        {
            get
            {
                return ColorAttribute.GetChKindColorAttribute(ChInfo.ChKind);
            }
        }

        private void SafeDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Relays only IsSafeTarget; exceptions are logged and not rethrown.
                if (e.PropertyName == "IsSafeTarget")
                {
                    this.OnPropertyChanged("IsSafeTarget");
                }
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }


        #endregion


        #region IChangeSafeSettableViewModel メンバ

        public bool IsSafeTarget
        {
            get { return SafeDataObj != null ? SafeDataObj.IsSafeTarget : false; }
        }

        #endregion

    }
}
