/*
 * Drives one hardware monitor, number 1 or 2, that listens to a set of channels. On, Level and the
 * list of monitored channels are cached, and they are written to the hardware only while running.
 * When running turns true, every output switch is cleared and the cached state is replayed. An
 * output's switch is on exactly when a sub-channel of a monitored channel maps to it, and this is
 * recomputed whenever the list or a sub-channel's output index changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.CommonTools.CollectionTools;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
	internal class Monitor : IMonitor2
	{
		/// <summary>
		/// The delegate is passed by ref so the constructor can add its handler to the caller's
		/// field. Returns null when the hardware lacks this monitor; indexes other than 1 or 2
		/// throw.
		/// </summary>
		public static IMonitor2 CreateMonitor(IHardwareControl hardwareControl, int monitorIdx, ref Action<bool> onRunningChanged)
		{
			IMonitorControl monitorControl = GetMonitorControl(hardwareControl, monitorIdx);
			if (monitorControl == null)
				return null;    // Don't have this monitor on the hardware.

			return new Monitor(monitorControl, hardwareControl.GetControlInterface<IOutputControl>(), ref onRunningChanged);
		}

		/// <summary>
		/// Only Channel instances are ever added, because SetMonitorStatus returns for other types,
		/// so the Cast in SendUpdate holds.
		/// </summary>
		private readonly List<IChannel> channels = new List<IChannel>();
		private readonly IMonitorControl control;
		private readonly int outputCount;

		private double monitorLevel;
		private bool onStatus;
		private bool running;

		private Monitor(IMonitorControl monitorControl, IOutputControl outputControl, ref Action<bool> onRunningChanged)
		{
			// Read once here and used as the number of output switches.
			outputCount = outputControl.NumberOfOutputChannels;
			control = monitorControl;
			control.LevelChanged += OnLevelChanged;
			onRunningChanged += OnRunningChanged;
		}

		public event Action<double> LevelChanged;
		private void OnLevelChanged(double level)
		{
			if (LevelChanged != null)
				LevelChanged(level);
		}

		private void OnRunningChanged(bool newRunning)
		{
			running = newRunning;
			if (newRunning)
				InitialUpdate();
		}

		private void InitialUpdate()
		{
			for (int x = 0; x < outputCount; x++)
				control[x] = false;

			// Assigned after running is set, so the setters now write the cached values through to
			// the control.
			On = onStatus;
			Level = monitorLevel;
			SendUpdate();
		}

		private void SendUpdate()
		{
			if (!running)
				return;

			// Gathers the hardware output index of every sub-channel of every monitored channel
			// and drops negative ones. For example, sub-channels on 0, 3 and -1 give {0, 3}.
			var outputIndices = (from channel in channels.Cast<Channel>()
				from subChannel in channel.SubChannels
				select new { channel, subChannel }
				into i
				select new { i, idx = i.subChannel.HardwareOutputIndex }
				into i
				where i.idx >= 0
				select i.idx).ToArray();

			// Every output is written, so outputs that are no longer monitored are switched off.
			for (int x = 0; x < outputCount; x++)
				control[x] = outputIndices.Contains(x);
		}

		public bool GetMonitorStatus(IChannel hwChannel)
		{
			return channels.Contains(hwChannel);
		}

		public void SetMonitorStatus(bool monitorOn, IChannel channel)
		{
			// Returns when nothing changes, which also prevents subscribing twice to
			// OutputIndexChanged.
			if (monitorOn == channels.Contains(channel))
				return;

			var hwChannel = channel as Channel;
			if (hwChannel == null)
				return;

			if (monitorOn)
			{
				// The subscription makes a remapped output trigger a recompute; it is removed
				// again when monitoring stops.
				hwChannel.SubChannels.ForEach(subChannel => subChannel.OutputIndexChanged += OutputIndexChanged);
				channels.Add(channel);
			}
			else
			{
				hwChannel.SubChannels.ForEach(subChannel => subChannel.OutputIndexChanged -= OutputIndexChanged);
				channels.Remove(channel);
			}

			SendUpdate();
		}

		private void OutputIndexChanged(int oldIndex, int newIndex)
		{
			SendUpdate();
		}

		public double Level
		{
			get { return monitorLevel; }
			set
			{
				// Cached even when not running so InitialUpdate can apply it later.
				monitorLevel = value;
				if (running)
					control.Level = value;
			}
		}

		public bool On
		{
			get { return onStatus; }
			set
			{
				onStatus = value;
				if (running)
					control.On = onStatus;
			}
		}

		internal static IMonitorControl GetMonitorControl(IHardwareControl hardwareControl, int monitorIdx)
		{
			switch (monitorIdx)
			{
				case 1:
					return hardwareControl.GetControlInterface<IAudiometerControl>().Monitor1;
				case 2:
					return hardwareControl.GetControlInterface<IAudiometerControl>().Monitor2;
				default:
					throw new ArgumentOutOfRangeException("monitorIdx");
			}
		}
	}
}
