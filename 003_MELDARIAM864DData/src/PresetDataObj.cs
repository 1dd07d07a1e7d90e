/*
 * Keeps one preset memory's name and crossfade time, with change notification. It moves them
 * between a binary stream, a 42-byte edit message and other instances. NameDataObj handles the
 * name: Read and Write call the base before the 32-bit crossfade field, and the message places the
 * base's parameter bytes after a preset number byte.
 */
namespace MELDARIA.M864D.Data {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using MELDARIA.WPFHelper;
	using System.IO;

	public class PresetDataObj : NameDataObj, IStaticData, IConfigDialogData,ICloneable {
		uint _CROSSFADE;

        #region //Constructors
        /// <summary>
        /// A new preset gets the default crossfade and a name built from its number, such as
        /// "Memory 3".
        /// </summary>
        public PresetDataObj(int nMemoryNo) {
            try {
                this.MemoryNo = nMemoryNo;
                this.InitializeData();
            } catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Called only by Clone; it copies the memory number, name text and crossfade time.
        /// </summary>
        private PresetDataObj(PresetDataObj org)
            : base(org.NameText) {
            try {
                this.MemoryNo = org.MemoryNo;
                this.CrossFadeTime = org.CrossFadeTime;
            } catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region //Properties
        public int MemoryNo { get; private set; }

        public uint CrossFadeTime {
            get { return _CROSSFADE; }
            set {
                _CROSSFADE = value;
                this.OnNotifyPropertyChanged("CrossFadeTime");
            }
        }
        #endregion

        public void IncCrossFadeTime() {
            // No upper bound is applied here; DecCrossFadeTime stops at the minimum.
            this.CrossFadeTime += DataDef.PRESETMEMORY_FADETIME_STEP;
        }

        /// <summary>
        /// A time smaller than one step would wrap below zero as a uint, so it drops to
        /// PRESETMEMORY_FADETIME_MIN instead.
        /// </summary>
        public void DecCrossFadeTime() {
            this.CrossFadeTime = this.CrossFadeTime >= DataDef.PRESETMEMORY_FADETIME_STEP ? this.CrossFadeTime - DataDef.PRESETMEMORY_FADETIME_STEP : DataDef.PRESETMEMORY_FADETIME_MIN;
        }

        #region //IStaticData Members
        /// <summary>
        /// Base data comes first and then a 4-byte unsigned crossfade, the same order Write uses,
        /// so the two must change together. The reader is not disposed, which leaves the caller's
        /// stream open.
        /// </summary>
        public void Read(Stream ms,uint nFileVersion) {
			BinaryReader br = new BinaryReader(ms);

			base.Read(ms,nFileVersion);

			_CROSSFADE = br.ReadUInt32();
            this.OnNotifyPropertyChanged("CrossFadeTime");
		}

		public void Write(Stream ms) {
			BinaryWriter bw = new BinaryWriter(ms);

			base.Write(ms);

			bw.Write(_CROSSFADE);
		}

		public override void InitializeData() {
			_CROSSFADE = DataDef.PRESETMEMORY_FADETIME_DEFAULT;
            this.OnNotifyPropertyChanged("CrossFadeTime");
			this.NameText = "Memory " + this.MemoryNo.ToString();
		}

		#endregion

		public List<Byte[]> CreateSendEditData(int PRESETNO) {
			var aryResults = new List<Byte[]>() {
				this.CreateSendEditDataArray(PRESETNO)
			};
			return aryResults;

		}

		/// <summary>
		/// Byte 0 is the preset number, from byte 1 come the base parameters, and byte 41 is the
		/// crossfade. Convert.ToByte throws OverflowException for a preset number outside 0 to 255.
		/// </summary>
		public byte[] CreateSendEditDataArray(int PRESETNO) {
			Byte[] aryResults = new Byte[42];

			aryResults[0] = Convert.ToByte(PRESETNO);
			Byte[] aryParameter = CreateSendEditDataArray();
			Array.Copy(aryParameter, 0, aryResults, 1, aryParameter.Length);

			// The message holds one byte, so a crossfade above 255 is sent as 255, although
			// files store it as 32 bits.
			aryResults[41] = (byte)Math.Min(_CROSSFADE, (uint)byte.MaxValue);
			return aryResults;
		}

		public void ApplyEditData(List<Byte[]> data) {
			var aryData = data[0];

			this.ApplyEditDataArray(aryData);
		}


		/// <summary>
		/// Expects the 42-byte layout built above: bytes 1 to 40 go to the base, and the crossfade
		/// read from byte 41 can be 255 at most.
		/// </summary>
		public void ApplyEditDataArray(Byte[] aryData) {
			Int32 nPresetNo = aryData[0];
			Byte[] aryParameter = new Byte[40];

			Array.Copy(aryData, 1, aryParameter, 0, aryParameter.Length);
			this.ApplyEditData(aryParameter);

			_CROSSFADE = aryData[41];
			this.OnNotifyPropertyChanged("CrossFadeTime");

		}

		/// <summary>
		/// Copies Name but not MemoryNo, so the target keeps its own slot number.
		/// </summary>
		public void PasteAllParameters(PresetDataObj objData) {
            this.CrossFadeTime = objData.CrossFadeTime;
            this.Name = objData.Name;
		}

		#region ICloneable integration
		public object Clone() {
			return new PresetDataObj(this);
		}
		#endregion

    }





}
