/*
 * Lists the audiometer key codes and defines KeyChangeEvent, which passes one Key to its handlers.
 * The codes fall into separate ranges: 0 to 14 for F1 through TalkBack, 0x40 (64) and 0x80 (128)
 * for the two channel tone switches, and 0x1000 (4096) for StartNeptun. Decimal codes from 4110 to
 * 4341 cover the named buttons, followed by the two level bases 0x4000 (16384) and 0x5000 (20480)
 * and Shift at 0x8000 (32768). No two members share a value, so any defined code maps back to
 * exactly one name. Undefinded, at -1, lies below every other code.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;
// ReSharper disable UnusedMember.Global

    /// <summary>Defines all of the audiometer's key functions.</summary>
    public enum Key
    {
        /// <summary>This is used to undetermined input values.</summary>
        Undefinded = -1,
        /// <summary>
        /// F1 to F4 take codes 0 to 3, so F1 also equals default(Key); an uninitialized Key reads
        /// as F1, not Undefinded.
        /// </summary>
        F1 = 0x000,
        F2 = 0x001,
        F3 = 0x002,
        /// <summary>
        /// F4 at 3 is followed by Channel1Output at 4, so the F keys and the channel, store and
        /// talk keys form one unbroken run of codes from 0 to 14.
        /// </summary>
        F4 = 0x003,
        /// <summary>This is used to select the output for Channel 1.</summary>
        Channel1Output = 0x004,
        /// <summary>This is used to select the input for Channel 1.</summary>
        Channel1Input = 0x005,
        /// <summary>
        /// Store is 6 and belongs to the small range. It is a separate code from StoreData (4336)
        /// and Save (4295).
        /// </summary>
        Store = 0x006,
        /// <summary>This is used to temporarily increase the output limits.</summary>
        ExtendedRange = 0x007,
        /// <summary>
        /// Function is 8. The numbered Func1 to Func10 buttons use codes 4208 to 4219 instead, and
        /// that run skips 4216 and 4217 between Func8 and Func9.
        /// </summary>
        Function = 0x008,
        /// <summary>This is used to select the output for Channel 2.</summary>
        Channel2Output = 0x009,
        /// <summary>This is used to select the input for Channel 2.</summary>
        Channel2Input = 0x00a,
        /// <summary>This is used to decrease the frequency.</summary>
        FrequencyDecrease = 0x00b,
        /// <summary>This is used to increase the frequency.</summary>
        FrequencyIncrease = 0x00c,
        /// <summary>This is used for 'talk forward'.</summary>
        TalkForward = 0x00d,
        /// <summary>This is used for 'talk back'.</summary>
        TalkBack = 0x00e,


        /// <summary>This is used to turn on/off tone on Channel 1.</summary>
        Channel1ToneSwitch = 0x0040,
        /// <summary>This is used to turn on/off tone on Channel 2.</summary>
        Channel2ToneSwitch = 0x0080,


        /// <summary>This is used to synchronize a program started from a PC with the unit as if the unit had started the program.</summary>
        StartNeptun = 0x1000,


        /// <summary>This is used to select Channel 1 Tone Warble.</summary>
        Ch1ToneWarble = 4234,
        /// <summary>This is used to select Channel 1 wav file.</summary>
        Ch1WaveFile = 4235,
        /// <summary>This is used to select Channel 1 Mic 1 2.</summary>
        Ch1Mic1_2 = 4236,
        /// <summary>This is used to select Channel 1 Cd 1 2.</summary>
        Ch1Cd1_2 = 4237,
        /// <summary>This is used to select Channel 1 Narrow Band Noise.</summary>
        Ch1NBN = 4238,
        /// <summary>This is used to select Channel 1 Right Insert.</summary>
        Ch1RightInsert = 4246,
        /// <summary>This is used to select Channel 1 Left Insert.</summary>
        Ch1LeftInsert = 4247,
        /// <summary>This is used to select Channel 1 Bone Right Left.</summary>
        Ch1BoneR_L = 4248,
        /// <summary>This is used to select Channel 1 FF 1 2.</summary>
        Ch1FF1_2 = 4249,
        /// <summary>This is used to select Channel 2 Tone Warble.</summary>
        Ch2ToneWarble = 4239,
        /// <summary>This is used to select Channel 2 wav file.</summary>
        Ch2WaveFile = 4242,
        /// <summary>This is used to select Channel 2 Mic 1 2.</summary>
        Ch2Mic1_2 = 4243,
        /// <summary>This is used to select Channel 2 Cd 1 2.</summary>
        Ch2Cd1_2 = 4244,
        /// <summary>This is used to select Channel 2 Narrow Band Noise.</summary>
        Ch2NBN = 4245,
        /// <summary>This is used to select Channel 2 Mask On Off.</summary>
        Ch2MaskOn_Off = 4254,
        /// <summary>This is used to select Channel 2 output off.</summary>
        Ch2Off = 4255,
        /// <summary>This is used to select Channel 2 Right Insert.</summary>
        Ch2RightInsert = 4250,
        /// <summary>This is used to select Channel 2 Left Insert.</summary>
        Ch2LeftInsert = 4251,
        /// <summary>This is used to select Channel 2 Bone Right Left.</summary>
        Ch2BoneR_L = 4252,
        /// <summary>This is used to select Channel 2 FF 1 2.</summary>
        Ch2FF1_2 = 4253,
        /// <summary>This is used to select the Step Size.</summary>
        StepSize = 4329,
        /// <summary>This is used to select the Extended Range function.</summary>
        Ext_Range = 4330,
        /// <summary>This is used to select the Sync function.</summary>
        Sync = 4331,
        /// <summary>This is used to select Store Data.</summary>
        StoreData = 4336,
        /// <summary>This is used to select the No Response light.</summary>
        NoResp = 4337,
        /// <summary>This is used to select TF(talk forward).</summary>
        TF = 4338,
        /// <summary>This is used to select TB(talk back).</summary>
        TB = 4339,
        /// <summary>This is used to select Monitor 1 2.</summary>
        Monitor1_2 = 4340,
        /// <summary>This is used to select the Shift Key.</summary>
        ShiftKey = 4112,
        /// <summary>This is used to select Test Setup.</summary>
        TestSetup = 4230,
        /// <summary>This is used to select Tests.</summary>
        Tests = 4231,
        /// <summary>This is used to select the Del Point key (used for removing single point from memory).</summary>
        DelPoint = 4142,
        /// <summary>This is used to select the Delete current patient / Save Session button.</summary>
        SaveSesion = 4341,
        /// <summary>This is used to select the Print or Store Print key.</summary>
        Print = 4138,
        /// <summary>This is used to select Func 1 button.</summary>
        Func1 = 4208,
        /// <summary>This is used to select Func 2 button.</summary>
        Func2 = 4209,
        /// <summary>This is used to select Func 3 button.</summary>
        Func3 = 4210,
        /// <summary>This is used to select Func 4 button.</summary>
        Func4 = 4211,
        /// <summary>This is used to select Func 5 button.</summary>
        Func5 = 4212,
        /// <summary>This is used to select Func 6 button.</summary>
        Func6 = 4213,
        /// <summary>This is used to select Func 7 button.</summary>
        Func7 = 4214,
        /// <summary>This is used to select Func 8 button.</summary>
        Func8 = 4215,
        /// <summary>This is used to select Func 9 button.</summary>
        Func9 = 4218,
        /// <summary>This is used to select Func 10 button.</summary>
        Func10 = 4219,
        /// <summary>This is used to select the Save/Recall function.</summary>
        Save = 4295,
        /// <summary>This is used to select the Print Dedicated button.</summary>
        PrintDedicated = 4296,
        /// <summary>This is used to select Tymp.</summary>
        Tymp = 4289,
        /// <summary>This is used to select reflex.</summary>
        Reflex = 4290,
        /// <summary>This is used to select the Ch 1 level up button.</summary>
        Ch1LevelUp = 4134,
        /// <summary>This is used to select the Ch 1 level down button.</summary>
        Ch1LevelDown = 4136,
        /// <summary>This is used to select the Ch 2 level up button.</summary>
        Ch2LevelUp = 4129,
        /// <summary>This is used to select the Ch 2 level down button.</summary>
        Ch2LevelDown = 4130,
        /// <summary>
        /// The large-step pair, 4131 and 4132, sits inside the run from 4129 to 4136 that also
        /// holds the channel level up and down keys and Up and Down.
        /// </summary>
        Diale3UpLargeStep = 4131,
        Diale3DownLargeStep = 4132,
        /// <summary>
        /// The small-step pair, 4297 and 4298, directly follows PrintDedicated at 4296.
        /// </summary>
        Diale3UpSmallStep = 4297,
        Diale3DownSmallStep = 4298,
        /// <summary>This is used to select Ch 1 tone switch button.</summary>
        Ch1ToneSwitch = 4110,
        /// <summary>This is used to select Ch 2 tone switch button.</summary>
        Ch2ToneSwitch = 4111,
        /// <summary>This is used to select Ch 1 Man_Rev button.</summary>
        Ch1Man_Rev = 4332,
        /// <summary>This is used to select Ch 1 Single_Multi button.</summary>
        Ch1Single_Multi = 4333,
        /// <summary>This is used to select Ch 2 Man_Rev button.</summary>
        Ch2Man_Rev = 4334,
        /// <summary>This is used to select Ch 2 Sim_Alt button.</summary>
        Ch2Sim_Alt = 4335,
        /// <summary>This is used to select Up button.</summary>
        Up = 4133,
        /// <summary>This is used to select Down button.</summary>
        Down = 4135,


        /// <summary>Base value to control the level for Channel 1; the step size is added to it.</summary>
        Channel1Level = 0x4000,
        /// <summary>Base value to control the level for Channel 2; the step size is added to it.</summary>
        Channel2Level = 0x5000,
        /// <summary>
        /// Shift is 0x8000 (32768), the highest code here, and is a separate member from ShiftKey
        /// (4112). Because a step size is added to the level bases, Channel1Level plus a step of 5
        /// gives 0x4005 (16389). A step of up to 0xFFF (4095) keeps a channel 1 code below
        /// Channel2Level, and a channel 2 code stays below Shift for steps up to 0x2FFF (12287).
        /// </summary>
        Shift = 0x8000,
        /// <summary>This is used to select patient response button left channel.</summary>
        PatientResponseLeft = 4233,
        /// <summary>This is used to select patient response button right channel.</summary>
        PatientResponseRight = 4232


    }

    /// <summary>
    /// Each call carries one typed Key, and Undefinded is a valid argument. IKeyboardHelper in this
    /// namespace takes plain int codes, so a Key needs an explicit cast to be passed there.
    /// </summary>
    public delegate void KeyChangeEvent(Key key);
}
