using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;

namespace DRATELIO.AudiometryControlLib.Class
{
    /// <summary>
    /// Audiogram data for drawing.
    /// </summary>
    public class AudiogramData
    {
        #region Constants

        /// <summary>
        /// Marker size ratio.
        /// </summary>
        private const double m_markerSizeRatio = 9;

        /// <summary>
        /// Huge Bone Conduction Offset in marker size.
        /// </summary>
        private const double m_hugeBcOffset = 16;

        /// <summary>
        /// Large Bone Conduction Offset in marker size.
        /// </summary>
        private const double m_largeBcOffset = 10;

        /// <summary>
        /// Small Bone Conduction Offset in marker size.
        /// </summary>
        private const double m_smallBcOffset = 10;

        #endregion


        #region Constructors

        /// <summary>
        /// Creates a new audiogram data set.
        /// </summary>
        /// <param name="position">Position in unit of length.</param>
        /// <param name="screenPoints">List of two dimensional position coordinates.</param>
        /// <param name="markerSizes">List of marker sizes.</param>
        /// <param name="audiogramItems">List of audiogram items.</param>
        /// <param name="mergeEarSides">Flag whether target ear sides are merged or not.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="subMeasurementType">Current sub measurement type.</param>
        /// <param name="inputType">Input type.</param>
        internal AudiogramData(int position, List<ScreenPoint> screenPoints, List<double> markerSizes, 
            List<IAudiogramItem> audiogramItems, bool mergeEarSides, AudiogramSymbolSetEnum symbolSet, 
            SubMeasurementTypesEnum subMeasurementType, InputTypesEnum inputType)
        {
            Position = position;
            ScreenPoints = screenPoints;
            MarkerSizes = markerSizes;
            AudiogramItems = audiogramItems;
            Displacements = new List<double>(Enumerable.Repeat(0.0, MarkerCount));
            RightExtents = new List<Thickness>(Enumerable.Repeat(new Thickness(), MarkerCount));
            LeftExtents = new List<Thickness>(Enumerable.Repeat(new Thickness(), MarkerCount));
            BinauralExtents = new List<Thickness>(Enumerable.Repeat(new Thickness(), MarkerCount));
            var tmpIndex = 0;
            foreach (var item in AudiogramItems)
            {
                if (EarSide.Left == item.EarSide)
                {
                    LeftExtents[tmpIndex] = GetDefaultExtent(item, symbolSet);
                }
                else if (EarSide.Right == item.EarSide)
                {
                    RightExtents[tmpIndex] = GetDefaultExtent(item, symbolSet);
                }
                else
                {
                    BinauralExtents[tmpIndex] = GetDefaultExtent(item, symbolSet);
                }

                if (item.InputType == inputType)
                {
                    switch (item.SubMeasurementType)
                    {
                        case SubMeasurementTypesEnum.Speech:
                        case SubMeasurementTypesEnum.Tone:
                            if (subMeasurementType != SubMeasurementTypesEnum.Tone)
                            {
                                break;
                            }

                            AssignIndex(tmpIndex, item);
                            break;
                        case SubMeasurementTypesEnum.Mcl:
                        case SubMeasurementTypesEnum.Ucl:
                        case SubMeasurementTypesEnum.Measurement:
                            if (subMeasurementType != SubMeasurementTypesEnum.Measurement)
                            {
                                break;
                            }

                            AssignIndex(tmpIndex, item);
                            break;
                        case SubMeasurementTypesEnum.Screen:
                            if (subMeasurementType != SubMeasurementTypesEnum.Screen)
                            {
                                break;
                            }

                            AssignIndex(tmpIndex, item);
                            break;
                        case SubMeasurementTypesEnum.Ent:
                            if (subMeasurementType != SubMeasurementTypesEnum.Ent)
                            {
                                break;
                            }

                            AssignIndex(tmpIndex, item);
                            break;
                        case SubMeasurementTypesEnum.Test:
                            if (subMeasurementType != SubMeasurementTypesEnum.Test)
                            {
                                break;
                            }

                            AssignIndex(tmpIndex, item);
                            break;
                    }
                }
                tmpIndex ++;
            }

            InitializeThresholdDisplacements(mergeEarSides, symbolSet, subMeasurementType, inputType);
            InitializeScoreDisplacements(symbolSet, subMeasurementType, inputType);
            MergeThresholdExtents(mergeEarSides, symbolSet, subMeasurementType, inputType);
            MergeScoreExtents(symbolSet, subMeasurementType, inputType);
        }

        #endregion


        #region Properties

        /// <summary>
        /// Position in unit of length.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Number of markers.
        /// </summary>
        public int MarkerCount => AudiogramItems.Count;

        /// <summary>
        /// List of two dimensional position coordinates.
        /// </summary>
        public List<ScreenPoint> ScreenPoints { get; }

        /// <summary>
        /// List of marker sizes.
        /// </summary>
        public List<double> MarkerSizes { get; }

        /// <summary>
        /// Left Bone Conduction extent.
        /// </summary>
        public Thickness LeftBcExtent => -1 == LeftBcIndex ? new Thickness(0) : LeftExtents[LeftBcIndex];

        /// <summary>
        /// Right Bone Conduction extent.
        /// </summary>
        public Thickness RightBcExtent => -1 == RightBcIndex ? new Thickness(0) : RightExtents[RightBcIndex];

        /// <summary>
        /// List of marker displacements.
        /// </summary>
        public List<double> Displacements { get; }

        /// <summary>
        /// List of left extents.
        /// </summary>
        public List<Thickness> LeftExtents { get; }

        /// <summary>
        /// List of right extents.
        /// </summary>
        public List<Thickness> RightExtents { get; }

        /// <summary>
        /// List of both ear extents.
        /// </summary>
        public List<Thickness> BinauralExtents { get; }

        /// <summary>
        /// List of audiogram items.
        /// </summary>
        public List<IAudiogramItem> AudiogramItems { get; }

        /// <summary>
        /// Gets the audiogram item at the current index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>The audiogram item at the current index.</returns>
        internal IAudiogramItem this[int index] => AudiogramItems[index];

        // Use initializers instead of constructors to set proper index starting values.
        /// <summary>
        /// Right Air Conduction index.
        /// </summary>
        public int RightAcIndex { get; private set; } = -1;

        /// <summary>
        /// Right Incomped Point index.
        /// </summary>
        public int RightIpIndex { get; private set; } = -1;

        /// <summary>
        /// Right Bone Conduction index.
        /// </summary>
        public int RightBcIndex { get; private set; } = -1;

        /// <summary>
        /// Right free field index.
        /// </summary>
        public int RightFfIndex { get; private set; } = -1;

        /// <summary>
        /// Right aided index.
        /// </summary>
        public int RightAidedIndex { get; private set; } = -1;

        /// <summary>
        /// Right Uncomfortable Loudness Level index.
        /// </summary>
        public int RightUclIndex { get; private set; } = -1;

        /// <summary>
        /// Right Most comfortable Level index.
        /// </summary>
        public int RightMclIndex { get; private set; } = -1;

        /// <summary>
        /// Left Air Conduction index.
        /// </summary>
        public int LeftAcIndex { get; private set; } = -1;

        /// <summary>
        /// Left Incomped Point index.
        /// </summary>
        public int LeftIpIndex { get; private set; } = -1;

        /// <summary>
        /// Left Bone Conduction index.
        /// </summary>
        public int LeftBcIndex { get; private set; } = -1;

        /// <summary>
        /// Left Free field index.
        /// </summary>
        public int LeftFfIndex { get; private set; } = -1;

        /// <summary>
        /// Left aided index.
        /// </summary>
        public int LeftAidedIndex { get; private set; } = -1;

        /// <summary>
        /// Left Most comfortable Level index.
        /// </summary>
        public int LeftMclIndex { get; private set; } = -1;

        /// <summary>
        /// Left Uncomfortable Loudness Level index.
        /// </summary>
        public int LeftUclIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears Air Conduction index.
        /// </summary>
        public int BinauralAcIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears Incomped Point index.
        /// </summary>
        public int BinauralIpIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears free field index.
        /// </summary>
        public int BinauralFfIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears aided index.
        /// </summary>
        public int BinauralAidedIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears Most comfortable Level index.
        /// </summary>
        public int BinauralMclIndex { get; private set; } = -1;

        /// <summary>
        /// Both ears Uncomfortable Loudness Level index.
        /// </summary>
        public int BinauralUclIndex { get; private set; } = -1;

        /// <summary>
        /// Audiogram item value comparer.
        /// </summary>
        private readonly AudiogramItemValueComparer m_audiogramItemValueComparer = new AudiogramItemValueComparer();

        #endregion


        #region Methods (private)

        /// <summary>
        /// Gets the default extent depending on the audiogram item.
        /// </summary>
        /// <param name="audiogramItem">Audiogram item.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <returns>The default extent.</returns>
        private Thickness GetDefaultExtent(IAudiogramItem audiogramItem, AudiogramSymbolSetEnum symbolSet)
        {
            switch (audiogramItem.EarSide)
            {
                case EarSide.Left:
                    if (ConductionTypes.BoneConduction != audiogramItem.ConductionType)
                    {
                        return new Thickness(1, 1, 1, 1);
                    }

                    if (AudiogramSymbolSetEnum.Standard == symbolSet && !audiogramItem.HasMask)
                    {
                        return new Thickness(0, 1, 2, 1);
                    }

                    return new Thickness(0, 1, 1, 1);
                case EarSide.Right:
                    if (ConductionTypes.BoneConduction != audiogramItem.ConductionType)
                    {
                        return new Thickness(1, 1, 1, 1);
                    }

                    if (AudiogramSymbolSetEnum.Standard == symbolSet && !audiogramItem.HasMask)
                    {
                        return new Thickness(2, 1, 0, 1);
                    }

                    return new Thickness(1, 1, 0, 1);
                case EarSide.Binaural:
                    return new Thickness(1, 1, 1, 1);
                case EarSide.AidedLeft:
                case EarSide.AidedRight:
                    throw new InvalidEnumArgumentException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Assigns the found index to the related indexer.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="audiogramItem">Audiogram item.</param>
        private void AssignIndex(int index, IAudiogramItem audiogramItem)
        {
            var isLeftEarSide = EarSide.Left == audiogramItem.EarSide;
            if (isLeftEarSide)
            {
                switch (audiogramItem.SubMeasurementType)
                {
                    case SubMeasurementTypesEnum.Tone:
                    case SubMeasurementTypesEnum.Speech:
                    case SubMeasurementTypesEnum.Measurement:
                    case SubMeasurementTypesEnum.Screen:
                    case SubMeasurementTypesEnum.Ent:
                    case SubMeasurementTypesEnum.Test:
                        switch (audiogramItem.ConductionType)
                        {
                            case ConductionTypes.AirConduction:
                                LeftAcIndex = index;
                                break;
                            case ConductionTypes.BoneConduction:
                                LeftBcIndex = index;
                                break;
                            case ConductionTypes.Free:
                                if (ConditionEnum.Aided == audiogramItem.Condition)
                                {
                                    LeftAidedIndex = index;
                                }
                                else
                                {
                                    LeftFfIndex = index;
                                }
                                break;
                            case ConductionTypes.InComPoint:
                                LeftIpIndex = index;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    case SubMeasurementTypesEnum.Mcl:
                        LeftMclIndex = index;
                        break;
                    case SubMeasurementTypesEnum.Ucl:
                        LeftUclIndex = index;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                var isRightEarSide = EarSide.Right == audiogramItem.EarSide;
                if (isRightEarSide)
                {
                    switch (audiogramItem.SubMeasurementType)
                    {
                        case SubMeasurementTypesEnum.Tone:
                        case SubMeasurementTypesEnum.Speech:
                        case SubMeasurementTypesEnum.Measurement:
                        case SubMeasurementTypesEnum.Screen:
                        case SubMeasurementTypesEnum.Ent:
                        case SubMeasurementTypesEnum.Test:
                            switch (audiogramItem.ConductionType)
                            {
                                case ConductionTypes.AirConduction:
                                    RightAcIndex = index;
                                    break;
                                case ConductionTypes.BoneConduction:
                                    RightBcIndex = index;
                                    break;
                                case ConductionTypes.Free:
                                    if (ConditionEnum.Aided == audiogramItem.Condition)
                                    {
                                        RightAidedIndex = index;
                                    }
                                    else
                                    {
                                        RightFfIndex = index;
                                    }
                                    break;
                                case ConductionTypes.InComPoint:
                                    RightIpIndex = index;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        case SubMeasurementTypesEnum.Mcl:
                            RightMclIndex = index;
                            break;
                        case SubMeasurementTypesEnum.Ucl:
                            RightUclIndex = index;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    switch (audiogramItem.SubMeasurementType)
                    {
                        case SubMeasurementTypesEnum.Tone:
                        case SubMeasurementTypesEnum.Speech:
                        case SubMeasurementTypesEnum.Measurement:
                        case SubMeasurementTypesEnum.Screen:
                        case SubMeasurementTypesEnum.Ent:
                        case SubMeasurementTypesEnum.Test:
                            switch (audiogramItem.ConductionType)
                            {
                                case ConductionTypes.AirConduction:
                                    BinauralAcIndex = index;
                                    break;
                                case ConductionTypes.BoneConduction:
                                    throw new InvalidEnumArgumentException();
                                case ConductionTypes.Free:
                                    if (ConditionEnum.Aided == audiogramItem.Condition)
                                    {
                                        BinauralAidedIndex = index;
                                    }
                                    else
                                    {
                                        BinauralFfIndex = index;
                                    }
                                    break;
                                case ConductionTypes.InComPoint:
                                    BinauralIpIndex = index;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        case SubMeasurementTypesEnum.Mcl:
                            BinauralMclIndex = index;
                            break;
                        case SubMeasurementTypesEnum.Ucl:
                            BinauralUclIndex = index;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the marker displacements in BC cases.
        /// </summary>
        /// <param name="mergeEarSides">Flag whether target ear sides are merged or not.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="subMeasurementType">Current sub measurement type.</param>
        /// <param name="inputType">Input type.</param>
        private void InitializeThresholdDisplacements(bool mergeEarSides, AudiogramSymbolSetEnum symbolSet, 
            SubMeasurementTypesEnum subMeasurementType, InputTypesEnum inputType)
        {
            // Create marker offsets in BC cases.
            foreach (var bcItem in AudiogramItems.OfType<ThresholdItem>()
                .Where(a => ConductionTypes.BoneConduction == a.ConductionType && a.SubMeasurementType == subMeasurementType && a.InputType == inputType))
            {
                var index = GetIndex(bcItem);
                foreach (var acItem in AudiogramItems.Where(a => ConductionTypes.BoneConduction != a.ConductionType && (mergeEarSides || a.EarSide == bcItem.EarSide || EarSide.Binaural == a.EarSide) && 4 > Math.Abs(a.Value - bcItem.Value)))
                {
                    var displacement = MarkerSizes[AudiogramItems.IndexOf(acItem)];
                    if (AudiogramSymbolSetEnum.Custom == symbolSet && ToneAudiometryStatus.NoResponse == bcItem.Status && acItem.Value > bcItem.Value)
                    {
                        displacement *= m_hugeBcOffset;
                    }
                    else
                    {
                        displacement *= ToneAudiometryStatus.NoResponse == acItem.Status ? m_largeBcOffset : m_smallBcOffset;
                    }

                    // Maximize bc marker displacement because ac markers can overlay it.
                    displacement = Math.Max(displacement, Math.Abs(Displacements[index]));
                    Displacements[index] = EarSide.Left == bcItem.EarSide ? displacement : -displacement;
                }
            }
        }

        /// <summary>
        /// Initializes the marker displacements in Score cases.
        /// </summary>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="subMeasurementType">Current sub measurement type.</param>
        /// <param name="inputType">Input type.</param>
        private void InitializeScoreDisplacements(AudiogramSymbolSetEnum symbolSet, SubMeasurementTypesEnum subMeasurementType, InputTypesEnum inputType)
        {
            foreach (var scItem in AudiogramItems.OfType<ScoreItem>().Where(a => ConductionTypes.BoneConduction == a.ConductionType && a.SubMeasurementType == subMeasurementType && a.InputType == inputType))
            {
                var index = GetIndex(scItem);
                var scEx = GetDefaultExtent(scItem, symbolSet);
                var offset = (scEx.Left - scEx.Right) / 2;
                Displacements[index] = MarkerSizes[index] * m_smallBcOffset * offset;

                scEx.Left -= offset;
                scEx.Right += offset;
                if (EarSide.Right == scItem.EarSide)
                {
                    RightExtents[index] = scEx;
                }
                else if (EarSide.Left == scItem.EarSide)
                {
                    LeftExtents[index] = scEx;
                }
            }
        }

        /// <summary>
        /// Merging the extents if any threshold item overlaps. (BC markers are not allowed to overlap.)
        /// </summary>
        /// <param name="mergeEarSides">Flag whether target ear sides are merged or not.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="subMeasurementType">Current sub measurement type.</param>
        /// <param name="inputType">Input type.</param>
        private void MergeThresholdExtents(bool mergeEarSides, AudiogramSymbolSetEnum symbolSet,
            SubMeasurementTypesEnum subMeasurementType, InputTypesEnum inputType)
        {
            var items = AudiogramItems.OfType<ThresholdItem>().ToList();
            foreach (var bcItem in items.Where(a => ConductionTypes.BoneConduction == a.ConductionType).Distinct(m_audiogramItemValueComparer))
            {
                var bcExtent = GetDefaultExtent(bcItem, symbolSet);

                var masterAudiogramItem = items.FirstOrDefault(a => ConductionTypes.BoneConduction != a.ConductionType && 0 == Math.Abs(a.Value - bcItem.Value));
                if (null != masterAudiogramItem)
                {
                    bcExtent = GetTotalExtent(GetDefaultExtent(masterAudiogramItem, symbolSet), bcExtent);
                }

                var slaveEarAudiogramItem = items.FirstOrDefault(a => ConductionTypes.BoneConduction == a.ConductionType && bcItem.EarSide.ToOpposite() == a.EarSide && 0 == Math.Abs(a.Value - bcItem.Value));

                if (mergeEarSides && null != slaveEarAudiogramItem)
                {
                    bcExtent = GetTotalExtent(GetDefaultExtent(slaveEarAudiogramItem, symbolSet), bcExtent);
                }

                foreach (var item in items.Where(a => 0 == Math.Abs(a.Value - bcItem.Value) && a.SubMeasurementType == subMeasurementType && a.InputType == inputType))
                {
                    if (EarSide.Right == item.EarSide)
                    {
                        RightExtents[GetIndex(item)] = bcExtent;
                    }
                    else if (EarSide.Left == item.EarSide)
                    {
                        LeftExtents[GetIndex(item)] = bcExtent;
                    }
                    else
                    {
                        BinauralExtents[GetIndex(item)] = bcExtent;
                    }
                }
            }
        }

        /// <summary>
        /// Merging the extents if there iss any Score items. (BC markers are not allowed to overlap.)
        /// </summary>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="subMeasurementType">Current sub measurement type.</param>
        /// <param name="inputType">Input type.</param>
        private void MergeScoreExtents(AudiogramSymbolSetEnum symbolSet, SubMeasurementTypesEnum subMeasurementType, InputTypesEnum inputType)
        {
            var allItems = AudiogramItems.OfType<ScoreItem>().ToList();
            foreach (var bcItem in allItems.Where(a => ConductionTypes.BoneConduction == a.ConductionType && a.SubMeasurementType == subMeasurementType && a.InputType == inputType))
            {
                var index = GetIndex(bcItem);
                var bcExtent = EarSide.Right == bcItem.EarSide ? RightExtents[index] : LeftExtents[index];
                var acItem = allItems.FirstOrDefault(a => ConductionTypes.BoneConduction != a.ConductionType && 0 == Math.Abs(a.Value - bcItem.Value));
                if (null != acItem)
                {
                    if (EarSide.Right == bcItem.EarSide)
                    {
                        RightExtents[index] = GetTotalExtent(GetDefaultExtent(acItem, symbolSet), bcExtent, true);
                    }
                    else
                    {
                        LeftExtents[index] = GetTotalExtent(GetDefaultExtent(acItem, symbolSet), bcExtent, true);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the total extent of 2 thicknesses.
        /// </summary>
        /// <param name="e1">Extent 1.</param>
        /// <param name="e2">Extent 2.</param>
        /// <param name="allowOverlap">Flag whether overlapping can occur.</param>
        /// <returns>The total extent.</returns>
        private Thickness GetTotalExtent(Thickness e1, Thickness e2, bool allowOverlap = false)
        {
            return allowOverlap
                ? new Thickness(Math.Max(e1.Left, e2.Left), 1, Math.Max(e1.Right, e2.Right), 1)
                : new Thickness(e1.Left + e2.Left, 1, e1.Right + e2.Right, 1);
        }

        #endregion


        #region Methods (public)

        /// <summary>
        /// Gets the index of the audiogram item.
        /// </summary>
        /// <param name="audiogramItem">Audiogram item.</param>
        /// <returns>The index or -1 in case of error.</returns>
        public int GetIndex(IAudiogramItem audiogramItem)
        {
            return ConductionTypes.None == audiogramItem.ConductionType
                ? GetIndex(audiogramItem.EarSide, audiogramItem.SubMeasurementType)
                : GetIndex(audiogramItem.EarSide, audiogramItem.ConductionType, audiogramItem.Condition);
        }

        /// <summary>
        /// Gets the index of the audiogram item.
        /// </summary>
        /// <param name="earSide">Target ear side.</param>
        /// <param name="subMeasurementType">Sub measurement type.</param>
        /// <returns>The index.</returns>
        /// <exception cref="InvalidOperationException">Invalid operation occurred.</exception>
        private int GetIndex(EarSide earSide, SubMeasurementTypesEnum subMeasurementType)
        {
            switch (subMeasurementType)
            {
                case SubMeasurementTypesEnum.Mcl:
                case SubMeasurementTypesEnum.Ucl:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return SubMeasurementTypesEnum.Mcl == subMeasurementType ? LeftMclIndex : LeftUclIndex;
                        case EarSide.Right:
                            return SubMeasurementTypesEnum.Mcl == subMeasurementType ? RightMclIndex : RightUclIndex;
                        case EarSide.Binaural:
                            return SubMeasurementTypesEnum.Mcl == subMeasurementType ? BinauralMclIndex : BinauralUclIndex;
                    }

                    break;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the index of the threshold item.
        /// </summary>
        /// <param name="earSide">Target ear side.</param>
        /// <param name="conductionType">Conduction type.</param>
        /// <param name="conditionEnum">Condition.</param>
        /// <returns>The index or -1 if not found.</returns>
        private int GetIndex(EarSide earSide, ConductionTypes conductionType, ConditionEnum conditionEnum)
        {
            switch (conductionType)
            {
                case ConductionTypes.AirConduction:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return LeftAcIndex;
                        case EarSide.Right:
                            return RightAcIndex;
                        case EarSide.Binaural:
                            return BinauralAcIndex;
                    }

                    break;
                case ConductionTypes.InComPoint:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return LeftIpIndex;
                        case EarSide.Right:
                            return RightIpIndex;
                        case EarSide.Binaural:
                            return BinauralIpIndex;
                    }

                    break;
                case ConductionTypes.BoneConduction:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return LeftBcIndex;
                        case EarSide.Right:
                            return RightBcIndex;
                    }

                    break;
                case ConductionTypes.Free:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            return ConditionEnum.Aided == conditionEnum ? LeftAidedIndex : LeftFfIndex;
                        case EarSide.Right:
                            return ConditionEnum.Aided == conditionEnum ? RightAidedIndex : RightFfIndex;
                        case EarSide.Binaural:
                            return ConditionEnum.Aided == conditionEnum ? BinauralAidedIndex : BinauralFfIndex;
                    }

                    break;
            }

            return -1;
        }

        /// <summary>
        /// Applies the standards of Germany transformation.
        /// </summary>
        /// <param name="index">Index of current item.</param>
        /// <param name="markerType">Marker type.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="earSide">Ear side.</param>
        public void ApplyStandardMarkerTransformation(int index, MarkerType markerType, AudiogramSymbolSetEnum symbolSet, EarSide earSide)
        {
            var displacementX = 0.0;
            var displacementY = 0.0;
            if (MarkerType.Triangle == markerType)
            {
                displacementY = 3 * MarkerSizes[index];
            }

            if (AudiogramSymbolSetEnum.Standard == symbolSet
                && !AudiogramItems[index].HasMask
                && ConductionTypes.BoneConduction == AudiogramItems[index].ConductionType)
            {
                displacementX = (EarSide.Left == earSide ? m_smallBcOffset : -m_smallBcOffset) * MarkerSizes[index] + Displacements[index];
            }

            ScreenPoints[index] += new ScreenVector(displacementX, displacementY);
            MarkerSizes[index] *= m_markerSizeRatio;
        }

        /// <summary>
        /// Reverts the standard transformation of Germany.
        /// </summary>
        /// <param name="index">Index of current item.</param>
        /// <param name="markerType">Marker type.</param>
        /// <param name="symbolSet">Audiogram symbol set.</param>
        /// <param name="earSide">Ear side.</param>
        public void RevertStandardMarkerTransformation(int index, MarkerType markerType, AudiogramSymbolSetEnum symbolSet, EarSide earSide)
        {
            var displacementX = 0.0;
            var displacementY = 0.0;
            MarkerSizes[index] /= m_markerSizeRatio;
            if (AudiogramSymbolSetEnum.Standard == symbolSet
                && !AudiogramItems[index].HasMask
                && ConductionTypes.BoneConduction == AudiogramItems[index].ConductionType)
            {
                displacementX = (EarSide.Left == earSide ? m_smallBcOffset : -m_smallBcOffset) * MarkerSizes[index] + Displacements[index];
            }

            if (MarkerType.Triangle == markerType)
            {
                displacementY = 3 * MarkerSizes[index];
            }

            ScreenPoints[index] -= new ScreenVector(displacementX, displacementY);
        }

        /// <summary>
        /// Applies the custom marker offset.
        /// </summary>
        /// <param name="index">Index of current item.</param>
        public void ApplyCustomMarkerOffset(int index)
        {
            if (ConductionTypes.BoneConduction == AudiogramItems[index].ConductionType)
            {
                ScreenPoints[index] += new ScreenVector(Displacements[index], 0);
            }
        }

        /// <summary>
        /// Reverts the custom marker transformation.
        /// </summary>
        /// <param name="index">Index of current item.</param>
        public void RevertCustomMarkerOffset(int index)
        {
            if (ConductionTypes.BoneConduction == AudiogramItems[index].ConductionType)
            {
                ScreenPoints[index] -= new ScreenVector(Displacements[index], 0);
            }
        }

        #endregion

        private class AudiogramItemValueComparer : IEqualityComparer<IAudiogramItem>
        {
            public bool Equals(IAudiogramItem a1, IAudiogramItem a2)
            {
                return a1?.Value == a2?.Value;
            }

            public int GetHashCode(IAudiogramItem audiogramItem)
            {
                return audiogramItem.Value.GetHashCode();
            }
        }
    }
}
