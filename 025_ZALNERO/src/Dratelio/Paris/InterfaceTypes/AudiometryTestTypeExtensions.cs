/*
 * Answers, for each AudiometryTestType, which controls, channels, screen and storage it supports,
 * as a set of switches over the thirteen handled types. Most checks return false silently for
 * anything not listed. IsUsingToneSignalType, IsUsingToneTestType, IsToneSwitchModeChangeable and
 * CanStore also log an error through the shared log4net logger when a value falls into their
 * default branch. IsToneBased and IsSpeechBased split the types into eight tone-based and five
 * speech-based ones, and each logs a value that is neither in its default branch. IsUsingToneSignalType uses
 * IsToneBased as a guard. ToScreen throws for an unhandled value instead of returning a default.
 */
using Dratelio.Paris;
using System;

namespace Dratelio.Paris.InterfaceTypes
{
    public static class AudiometryTestTypeExtensions
    {
        public static bool IsUsingToneSignalType(this AudiometryTestType audiometryTestType)
        {
            // Every non-tone type returns false here, so speech-based types never reach the switch
            // or its error log.
            if (!IsToneBased(audiometryTestType))
            {
                return false;
            }

            // After the guard, only the eight tone-based types arrive here, and the two case
            // groups cover them all. The default branch is therefore reached only if a type is
            // added to IsToneBased without a case here.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                case AudiometryTestType.Ablb:
                case AudiometryTestType.Mlb:
                    {
                        return false;
                    }
                default:
                    {
                        // The message names the value by its enum member name.
                        log.Error("Availability of tone signal type ist not defined for tone audiometry test type: " + audiometryTestType.ToString());
                        return false;
                    }
            }
        }

        public static bool IsUsingLockTrack(this AudiometryTestType audiometryTestType)
        {
            // True for Tone, ToneStenger, ToneHf and all five speech-based types. Sisi, ToneDecay,
            // Ablb, Mlb and Langenbeck fall to the silent default.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.MasterHearingAid:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsUsingBinaural(this AudiometryTestType audiometryTestType)
        {
            // This set is narrower than the lock-track set: both Stenger variants and
            // MasterHearingAid are excluded, leaving Tone, ToneHf, Speech, Freiburger and
            // QuickSin.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsUsingPresenterDuration(this AudiometryTestType audiometryTestType)
        {
            // Same set as the true group of IsUsingToneSignalType, but without the tone-based
            // guard and without an error log for other values.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsUsingToneTestType(this AudiometryTestType audiometryTestType)
        {
            // Only Tone and ToneHf return true. The explicit false cases are the other tone-based
            // types, so every speech-based type lands in the default branch and logs an error on
            // each call.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                    {
                        return true;
                    }
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                case AudiometryTestType.Ablb:
                case AudiometryTestType.Mlb:
                case AudiometryTestType.Langenbeck:
                    {
                        return false;
                    }
                default:
                    {
                        // This logs on every call with such a value, so frequent queries for
                        // speech types repeat the entry.
                        log.Error("Availability of test type change ist not defined for tone audiometry test type: " + audiometryTestType.ToString());
                        return false;
                    }
            }
        }

        public static bool IsUsingFrequencyAfterStoreSetting(this AudiometryTestType audiometryTestType)
        {
            // Same true set as IsUsingToneTestType, but every other value, speech types included,
            // returns false without logging.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsToneBased(this AudiometryTestType audiometryTestType)
        {
            // The eight tone-based cases here and the five speech-based cases in IsSpeechBased do
            // not overlap.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                case AudiometryTestType.Ablb:
                case AudiometryTestType.Mlb:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                default:
                    {
                        // Every defined type is tone or speech based, so only an undefined value
                        // is logged; the result is false.
                        if (!Enum.IsDefined(typeof(AudiometryTestType), audiometryTestType))
                        {
                            // Wenn der audiometryTestType auch nicht Speech Based ist, dann haben wir ein Problem
                            log.Error("Test is neither tone nor speech based.");
                        }
                        return false;
                    }
            }
        }

        public static bool IsSpeechBased(this AudiometryTestType audiometryTestType)
        {
            switch (audiometryTestType)
            {
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.MasterHearingAid:
                    {
                        return true;
                    }
                default:
                    {
                        // As in IsToneBased, only an undefined value is logged.
                        if (!Enum.IsDefined(typeof(AudiometryTestType), audiometryTestType))
                        {
                            // Wenn der audiometryTestType auch nicht Tone based ist, dann haben wir ein Problem
                            log.Error("Test is neither tone nor speech based.");
                        }
                        return false;
                    }
            }
        }

        public static bool IsAllowingToneAudiometrySignalChange(this AudiometryTestType audiometryTestType)
        {
            // Only Tone, ToneStenger and ToneHf. Unlike IsUsingPresenterDuration, Langenbeck is
            // excluded.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsAllowingSignalSwap(this AudiometryTestType audiometryTestType)
        {
            // Includes MasterHearingAid but excludes both Stenger variants, and no tone type
            // besides Tone and ToneHf.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.MasterHearingAid:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsAllowingStimulusPresentationChange(this AudiometryTestType audiometryTestType)
        {
            // True for every handled type except QuickSin, Sisi, ToneDecay, Ablb and Mlb.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.MasterHearingAid:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsAllowingEarSideChange(this AudiometryTestType audiometryTestType)
        {
            // Mlb and Langenbeck may change the ear side but not swap it. Sisi and ToneDecay may
            // swap it but not change it. Tone, ToneHf, Speech, Freiburger and QuickSin may do
            // both.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.Mlb:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsAllowingEarSideSwap(this AudiometryTestType audiometryTestType)
        {
            // Both Stenger variants, Ablb, MasterHearingAid, Mlb and Langenbeck return false
            // through the default branch.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsToneSwitchModeChangeable(this AudiometryTestType audiometryTestType)
        {
            // All thirteen handled types are listed, and only Sisi and ToneDecay are false. The
            // default branch logs only for an enum value that has no case here.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.Ablb:
                case AudiometryTestType.MasterHearingAid:
                case AudiometryTestType.Mlb:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                    {
                        return false;
                    }
                default:
                    {
                        log.Error("Availability of tone switch ist not defined for audiometry test type: " + audiometryTestType.ToString());
                        return false;
                    }
            }
        }

        public static bool IsUsingOnlyChannel1(this AudiometryTestType audiometryTestType)
        {
            // These are the same two types for which IsToneSwitchModeChangeable returns false.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static Screen ToScreen(this AudiometryTestType audiometryTestType)
        {
            // Each handled type maps to its own screen. Unlike the boolean checks, an unhandled
            // value throws NotSupportedException, so callers must catch it or this switch must
            // gain a case.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                    {
                        return Screen.ToneAudiometryTest;
                    }
                case AudiometryTestType.ToneStenger:
                    {
                        return Screen.ToneStengerTest;
                    }
                case AudiometryTestType.ToneHf:
                    {
                        return Screen.ToneHfTest;
                    }
                case AudiometryTestType.Speech:
                    {
                        return Screen.SpeechAudiometryTest;
                    }
                case AudiometryTestType.SpeechStenger:
                    {
                        return Screen.SpeechStengerTest;
                    }
                case AudiometryTestType.Freiburger:
                    {
                        return Screen.FreiburgerTest;
                    }
                case AudiometryTestType.QuickSin:
                    {
                        return Screen.QuickSin;
                    }
                case AudiometryTestType.Sisi:
                    {
                        return Screen.Sisi;
                    }
                case AudiometryTestType.ToneDecay:
                    {
                        return Screen.ToneDecay;
                    }
                case AudiometryTestType.Ablb:
                    {
                        return Screen.Ablb;
                    }
                case AudiometryTestType.MasterHearingAid:
                    {
                        return Screen.MasterHearingAid;
                    }
                case AudiometryTestType.Mlb:
                    {
                        return Screen.Mlb;
                    }
                case AudiometryTestType.Langenbeck:
                    {
                        return Screen.Langenbeck;
                    }
                default:
                    {
                        throw new NotSupportedException("AudiometryTestType not handled: " + audiometryTestType.ToString());
                    }
            }
        }

        public static bool CanStore(this AudiometryTestType audiometryTestType)
        {
            // The Stenger variants and MasterHearingAid are explicitly not storable. Every other
            // handled type is.
            switch (audiometryTestType)
            {
                case AudiometryTestType.Tone:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.Speech:
                case AudiometryTestType.Freiburger:
                case AudiometryTestType.QuickSin:
                case AudiometryTestType.Sisi:
                case AudiometryTestType.ToneDecay:
                case AudiometryTestType.Ablb:
                case AudiometryTestType.Mlb:
                case AudiometryTestType.Langenbeck:
                    {
                        return true;
                    }
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.MasterHearingAid:
                    {
                        return false;
                    }
                default:
                    {
                        // Logged in the form "CanStore does not support <value>.", where the value
                        // is written as its enum member name.
                        log.Error(String.Format("{0} does not support {1}.", "CanStore", audiometryTestType));
                        return false;
                    }
            }
        }

        /// <summary>
        /// Shared by all checks in this class. It is named after AudiometryTestType, so entries
        /// appear under that type's logger. As a static field initializer, it has run before any
        /// method here reads it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AudiometryTestType));
    }
}
