/*
 * Wraps single state values in EventArgs subclasses so that each event carries one fixed value:
 * four booleans and one error code. Each value is set only in the constructor and exposed through
 * a get-only property, so it cannot change after construction.
 */
using System;
using Seldavex.Hardware.TeslaAPI.Enums;
namespace Seldavex.Hardware.TeslaAPI.Events
{
    /// <summary>
    /// Event args for signal50%Changed
    /// </summary>
    public class Signal50PercentChangedEventArgs : EventArgs
    {
        public Signal50PercentChangedEventArgs(bool isOver50Percent)
        {
            IsOver50Percent = isOver50Percent;
        }
        /// <summary>
        /// Set if Signal over 50 percent.
        /// </summary>
        public bool IsOver50Percent { get; }

    }
    public class Plus20dBEvantArgs : EventArgs
    {
        /// <summary>
        /// The constructor parameter status becomes IsPlus20dBActive, where true means the boost is
        /// active.
        /// </summary>
        public Plus20dBEvantArgs(bool status)
        {
            IsPlus20dBActive = status;
        }
        /// <summary>
        /// Set if Plus20dB is active.
        /// </summary>
        public bool IsPlus20dBActive { get;}
    }
    public class IsPatientButtonPressedEventArgs:EventArgs
    {
        public IsPatientButtonPressedEventArgs(bool isPressed)
        {
            IsPatientButtonPressed = isPressed;
        }
        public bool IsPatientButtonPressed { get; }
    }
    public class IsConnetectedChangedEventArgs : EventArgs
    {
        public IsConnetectedChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
        public bool IsConnected { get; }

    }

    public class TeslaErrorEvantArgs:EventArgs
    {
        /// <summary>
        /// The Error value passed in is exposed unchanged as ErrorCode.
        /// </summary>
        public TeslaErrorEvantArgs(Error error)
        {
            ErrorCode = error;
        }
        public Error ErrorCode { get; }
    }
}
