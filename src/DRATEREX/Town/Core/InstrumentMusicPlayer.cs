/*
 * Tells the music players when instruments play: OnInstrumentMusicStart when the first instrument
 * starts, OnInstrumentMusicStop when the last one stops, so the background music pauses meanwhile.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Keeps the playing instruments as a set, so the start event fires only when the count goes
    /// from zero to one and the stop event only when it goes from one to zero. For example, A
    /// starts (start fires), B starts (nothing), A stops (nothing), B stops (stop fires).
    /// </summary>
    public class InstrumentMusicPlayer
    {
        private static InstrumentMusicPlayer instance;

        public event Action OnInstrumentMusicStart;
        public event Action OnInstrumentMusicStop;

        /// <summary>
        /// StartInstrument never adds an instrument twice, so each entry stands for one distinct
        /// playing instrument.
        /// </summary>
        private readonly List<IInstrument> playingInstruments = new List<IInstrument>();

        public static InstrumentMusicPlayer Instance
        {
            get
            {
                // The instance is created on first access and kept for the rest of the run.
                if (instance == null)
                {
                    instance = new InstrumentMusicPlayer();
                }
                return instance;
            }
        }

        public void StartInstrument(IInstrument instrument)
        {
            // Starting an instrument that is already playing changes nothing and does not fire the
            // start event again.
            if (playingInstruments.Contains(instrument))
            {
                return;
            }

            playingInstruments.Add(instrument);
            if (playingInstruments.Count == 1 && OnInstrumentMusicStart != null)
            {
                OnInstrumentMusicStart();
            }
        }

        public void StopInstrument(IInstrument instrument)
        {
            // Remove returns false for an instrument that was never started, so stopping it fires
            // nothing. The stop event needs both a real removal and an empty list.
            if (playingInstruments.Remove(instrument) && playingInstruments.Count == 0 && OnInstrumentMusicStop != null)
            {
                OnInstrumentMusicStop();
            }
        }
    }
}
