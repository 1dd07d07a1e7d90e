/*
 * Holds the auto-mute state of one stereo channel and bus: eight input trigger flags and a working
 * flag, each raising a property-change notification. ApplyStatusData fills them from a received
 * status byte array and ResetStatusData clears them. GetTriggerStatus reads one flag by its
 * 1-based input number. The flags have private setters, so outside this class only these two
 * methods change them.
 */
namespace MELDARIA.M864D.Data {
	using System;
	using MELDARIA.WPFHelper;
    using MELDARIA.MVVMHelper;
	using System.Windows;


	public class AutoMuteStatusObj : DataModelBase, IDynamicData {
		bool _IsMI1Trigger;
		bool _IsMI2Trigger;
		bool _IsMI3Trigger;
		bool _IsMI4Trigger;
		bool _IsMI5Trigger;
		bool _IsMI6Trigger;
		bool _IsMI7Trigger;
		bool _IsMI8Trigger;
		bool _IsWorking;


		public AutoMuteStatusObj(StereoChNo nStereoChNo, BusKind nBusKind) {
			try {
				this.StereoChNo = nStereoChNo;
				this.BusKind = nBusKind;
			} catch(Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

        #region //Properties
        public StereoChNo StereoChNo { get; private set; }

        public BusKind BusKind { get; private set; }

        /// <summary>
        /// BusNo is 1-based: a BusKind whose underlying value is 0 gives bus 1.
        /// </summary>
        public int BusNo {
            get {
                return (int)BusKind + 1;
            }
        }

        public bool IsMI1Trigger { 
            get { return _IsMI1Trigger; }
            // Each setter notifies on every write, even when the value does not change.
            private set {
                _IsMI1Trigger = value;
                OnNotifyPropertyChanged("IsMI1Trigger");
            }
        }

        public bool IsMI2Trigger { 
            get { return _IsMI2Trigger; }
            private set {
                _IsMI2Trigger = value;
                OnNotifyPropertyChanged("IsMI2Trigger");
            }
        }

        public bool IsMI3Trigger { 
            get {return _IsMI3Trigger;}
            private set {
                _IsMI3Trigger = value;
                OnNotifyPropertyChanged("IsMI3Trigger");
            }
        }

        public bool IsMI4Trigger { 
            get { return _IsMI4Trigger; }
            private set {
                _IsMI4Trigger = value;
                OnNotifyPropertyChanged("IsMI4Trigger");
            }
        }


        public bool IsMI5Trigger { 
            get {return _IsMI5Trigger;}
            private set {
                _IsMI5Trigger = value;
                OnNotifyPropertyChanged("IsMI5Trigger");
            }
        }

        public bool IsMI6Trigger { 
            get { return _IsMI6Trigger; }
            private set {
                _IsMI6Trigger = value;
                OnNotifyPropertyChanged("IsMI6Trigger");
            }
        }

        public bool IsMI7Trigger { 
            get { return _IsMI7Trigger; }
            private set {
                _IsMI7Trigger = value;
                OnNotifyPropertyChanged("IsMI7Trigger");
            }
        }

        public bool IsMI8Trigger { 
            get{return _IsMI8Trigger ;}
            private set {
                _IsMI8Trigger = value;
                OnNotifyPropertyChanged("IsMI8Trigger");
            }
        }

        /// <summary>
        /// IsWorking has no setter, so ApplyStatusData and ResetStatusData write the field directly
        /// and raise its notification themselves.
        /// </summary>
        public bool IsWorking { 
            get{return _IsWorking;}
        }
        #endregion

		/// <summary>
		/// Any number outside 1 to 8, including 0, returns false instead of throwing.
		/// </summary>
		public bool GetTriggerStatus(int nChNo) {
			switch(nChNo) {
				case 1: return IsMI1Trigger;
				case 2: return IsMI2Trigger;
				case 3: return IsMI3Trigger;
				case 4: return IsMI4Trigger;
				case 5: return IsMI5Trigger;
				case 6: return IsMI6Trigger;
				case 7: return IsMI7Trigger;
				case 8: return IsMI8Trigger;
				default: return false;
			}
		}


		#region //IDynamicData Member
		/// <summary>
		/// Bytes 0 and 1 are not read. Bytes 2 to 9 map to inputs 1 to 8 and byte 10 to IsWorking,
		/// and any nonzero byte counts as true. The array needs at least 11 bytes. A shorter one
		/// throws IndexOutOfRangeException after the flags before the missing byte have already
		/// been updated and announced.
		/// </summary>
		public void ApplyStatusData(Byte[] aryData) {
			this.IsMI1Trigger = Convert.ToBoolean(aryData[2]);
			this.IsMI2Trigger = Convert.ToBoolean(aryData[3]);
			this.IsMI3Trigger = Convert.ToBoolean(aryData[4]);
			this.IsMI4Trigger = Convert.ToBoolean(aryData[5]);
			this.IsMI5Trigger = Convert.ToBoolean(aryData[6]);
			this.IsMI6Trigger = Convert.ToBoolean(aryData[7]);
			this.IsMI7Trigger = Convert.ToBoolean(aryData[8]);
			this.IsMI8Trigger = Convert.ToBoolean(aryData[9]);
			_IsWorking = Convert.ToBoolean(aryData[10]);
            this.OnNotifyPropertyChanged("IsWorking");
		}

        /// <summary>
        /// Because each setter notifies, a reset raises nine property-change events even when every
        /// flag was already false.
        /// </summary>
        public void ResetStatusData() {
            this.IsMI1Trigger = false;
            this.IsMI2Trigger = false;
            this.IsMI3Trigger = false;
            this.IsMI4Trigger = false;
            this.IsMI5Trigger = false;
            this.IsMI6Trigger = false;
            this.IsMI7Trigger = false;
            this.IsMI8Trigger = false;
            _IsWorking = false;
            this.OnNotifyPropertyChanged("IsWorking");
        }

		#endregion

	}
}
