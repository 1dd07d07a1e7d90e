/*
 * Decodes status messages step by step from a FIFOQueue of received bytes. Parsing is called
 * repeatedly as bytes arrive. It first takes a 4-byte header ('D', the command byte, a 16-bit
 * content length). It then takes the content, possibly on a later call: a count byte followed by
 * that many records, whose size per command comes from the static table. It returns true once a
 * full message is available in Command, DataNum and Data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Threading;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
	/*
	 * ステータスメッセージ解析部：
	 *	動作：
	 *		・ステータス解析
	 */
	public class DataStatusMessageParser
	{
		public DataStatusMessageParser()
		{
			_IsWaitContents = false;
		}

		#region property

		public Char Direction { get; private set; }
		public DataStatusCommand Command { get; private set; }
		public int ContentsLength { get; private set; }
		public int DataNum { get; private set; }
		/// <summary>
		/// Rebuilt for each message that has content. A header-only message leaves the previous
		/// list and DataNum in place.
		/// </summary>
		public List<byte[]> Data { get; private set; }

		/// <summary>
		/// Carries the "header read, content pending" state between Parsing calls.
		/// </summary>
		private bool _IsWaitContents;

		#endregion

		#region function

		//解析
		public bool Parsing(FIFOQueue fq)
		{
			// If the header and content are both queued, one call handles both, because the
			// content check follows the header block.
			bool result = false;

			//最初のヘッダ解析
			if (_IsWaitContents == false && fq.GetCount() >= 4)
			{
				byte[] data1 = fq.Read(4);

				//Direction
				var buffDir = Encoding.ASCII.GetString(data1, 0, 1);
				this.Direction = buffDir[0];
				// Any direction byte other than 'D' empties the queue and throws, discarding
				// everything buffered.
				if (Direction != 'D')
				{
					fq.Clear();
					//例外
					throw new Exception("Format Error");
				}
				//Command
				this.Command = (DataStatusCommand)data1[1];
				//Contents Length
				this.ContentsLength = EndianHelper.Change(BitConverter.ToInt16(data1, 2));

				//データが伴わない場合、通知
				if (this.ContentsLength < 1)
				{
					// A length below 1 completes the message at once, and no content is read.
					result = true;
				}
				//データが必要な場合、コンテンツ待ち
				else
				{
					_IsWaitContents = true;
				}
			}

			//ヘッダが完了しているか
			if (_IsWaitContents == true && fq.GetCount() >= this.ContentsLength)
			{
				//データの解析
				byte[] data2 = fq.Read(this.ContentsLength);
				// The content is consumed only when the whole declared length is queued; until
				// then the flag stays set and later calls skip the header step.
				_IsWaitContents = false;
				var breader = new BinaryReader(new MemoryStream(data2));

				this.Data = new List<byte[]>();
				// For example, a ChangeGain content of 7 bytes holds a count of 2 followed by two
				// 3-byte records.
				int num = breader.ReadByte();
				// A command missing from the table throws KeyNotFoundException. QueryAlive's
				// length of 0 gives empty records.
				int len = _CommandLengthDictionary[Command];
				for (int j = 0; j < num; j++)
				{
					this.Data.Add(breader.ReadBytes(len));
				}
				DataNum = num;

				//通知
				result = true;
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Maps each status command to the byte size of one record in its content.
		/// </summary>
		private static Dictionary<DataStatusCommand, int> _CommandLengthDictionary;

		#region コマンドごとのパケットのデータ長さを定義

		static DataStatusMessageParser()
		{
			_CommandLengthDictionary = new Dictionary<DataStatusCommand, int>();
			// InData
			_CommandLengthDictionary[DataStatusCommand.QueryAlive] = 0;
			_CommandLengthDictionary[DataStatusCommand.ChangePresetNo] = 1;
			_CommandLengthDictionary[DataStatusCommand.StorePresetNo] = 1;
			_CommandLengthDictionary[DataStatusCommand.NotifyFBSClear] = 3;
			_CommandLengthDictionary[DataStatusCommand.NotifyARCExecuted] = 5;
			// OutData
			_CommandLengthDictionary[DataStatusCommand.LevelStatus] = 4;
			_CommandLengthDictionary[DataStatusCommand.AutomuteStatus] = 11;
			_CommandLengthDictionary[DataStatusCommand.ContactStatus] = 16;
			_CommandLengthDictionary[DataStatusCommand.ZMConnectStatus] = 16;
			_CommandLengthDictionary[DataStatusCommand.ZMFunctionStatus] = 9;
			_CommandLengthDictionary[DataStatusCommand.ZMLEDStatus] = 16;
			_CommandLengthDictionary[DataStatusCommand.FrontPanelLock] = 1;
			_CommandLengthDictionary[DataStatusCommand.FANStatus] = 1;
			_CommandLengthDictionary[DataStatusCommand.RealTimeLog] = 32;
			_CommandLengthDictionary[DataStatusCommand.FrontPanelDetachStatus] = 1;
			// 過渡状態
			_CommandLengthDictionary[DataStatusCommand.ChangeGain] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeTrim] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeVolume] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeFilter] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeFBS] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeARCMode] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeMatrixMono] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeMatrixStereo] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeAutomuteMono] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeAutomuteStereo] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeRecOut] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeChannelOnOff] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeATT] = 3;
			_CommandLengthDictionary[DataStatusCommand.ChangeARCFilter] = 3;
		}

		#endregion
	}
}
