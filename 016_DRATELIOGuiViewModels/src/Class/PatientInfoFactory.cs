/*
 * Builds the ordered rows of a patient information panel as VisibilityItemViewModel objects, each
 * taking its label and value from the given PatientViewModel. The ear side picks the panel:
 * Binaural gives the personal-data column headed by HeaderLeft, None gives the examination column
 * headed by HeaderRight, and any other value yields an empty sequence. Within a panel, IsGdt and
 * IsNoah choose which rows appear. IsGdt is checked first wherever both flags matter, so when both
 * are true the GDT rows are used.
 */
namespace DRATELIO.GuiViewModels.Class
{
    using System.Collections.Generic;
    using Common.TestData.Enums;
    using Navigation;
    using Settings.Enums;
    using UserControls;

    /// <summary>
    /// This class creates visibilities PatientInfoItemViewModel for view models
    /// </summary>
    public static class PatientInfoFactory
    {
        #region private methods

        /// <summary>
        /// Only the header rows pass isLocked as true. Every item starts with Index set to
        /// int.MaxValue, so no item is given a position here.
        /// </summary>
        private static VisibilityItemViewModel Create(PatientInfoItemEnum type, PatientViewModel patientViewModel, bool isLocked = false) => new VisibilityItemViewModel(
            patientViewModel.GetLocalizedDescription(type),
            patientViewModel.GetLocalizedValue(type),
            type, isLocked)
        { Index = int.MaxValue };

        #endregion

        /// <summary>
        /// The method is an iterator, so viewModel is read lazily as the caller enumerates. A
        /// change to IsGdt or IsNoah between the call and the enumeration changes which rows come
        /// back.
        /// </summary>
        public static IEnumerable<VisibilityItemViewModel> GetVisibilityItemViewModels(EarSide side,
            PatientViewModel viewModel)
        {
            switch (side)
            {
                case EarSide.Binaural:
                    yield return Create(PatientInfoItemEnum.HeaderLeft, viewModel, true);

                    yield return Create(PatientInfoItemEnum.PatientID, viewModel, false);

                    // For example, a GDT patient gets nine rows here: HeaderLeft, PatientID,
                    // PatientIdExtern, BirthYear, Gender, LastName, Handed, SchoolClass and
                    // Sensation. A Noah patient gets thirteen rows, and any other patient gets
                    // fourteen.
                    if (viewModel.IsGdt)
                    {
                        yield return Create(PatientInfoItemEnum.PatientIdExtern, viewModel);
                    }
                    else
                    {
                        yield return Create(PatientInfoItemEnum.OrderNumber, viewModel);
                        if (viewModel.IsNoah)
                        {
                            yield return Create(PatientInfoItemEnum.Hospital, viewModel);
                        }

                        yield return Create(PatientInfoItemEnum.FirstName, viewModel);
                        yield return Create(PatientInfoItemEnum.LastName, viewModel);
                    }

                    yield return Create(PatientInfoItemEnum.BirthYear, viewModel);
                    yield return Create(PatientInfoItemEnum.Gender, viewModel);
                    if (viewModel.IsGdt)
                    {
                        // LastName appears only once for GDT patients, because the earlier
                        // FirstName and LastName rows sit in the non-GDT branch.
                        yield return Create(PatientInfoItemEnum.LastName, viewModel);
                    }
                    else
                    {
                        // Noah records get no address rows, so Street and City appear only when
                        // neither flag is set.
                        if (!viewModel.IsNoah)
                        {
                            yield return Create(PatientInfoItemEnum.Street, viewModel);
                            yield return Create(PatientInfoItemEnum.City, viewModel);
                        }

                        yield return Create(PatientInfoItemEnum.Tel, viewModel);
                    }

                    yield return Create(PatientInfoItemEnum.Handed, viewModel);
                    yield return Create(PatientInfoItemEnum.SchoolClass, viewModel);
                    yield return Create(PatientInfoItemEnum.Sensation, viewModel);
                    if (!viewModel.IsGdt)
                    {
                        // GDT patients get no last row here, Noah patients get Language, and all
                        // other patients get Equipment.
                        yield return viewModel.IsNoah
                            ? Create(PatientInfoItemEnum.Language, viewModel)
                            : Create(PatientInfoItemEnum.Equipment, viewModel);
                    }

                    break;

                case EarSide.None:
                    yield return Create(PatientInfoItemEnum.HeaderRight, viewModel, true);

                    yield return Create(PatientInfoItemEnum.ExaminationType, viewModel);
                    yield return Create(PatientInfoItemEnum.Examiner, viewModel);
                    yield return Create(PatientInfoItemEnum.EquipmentSerialNumber, viewModel);
                    // GDT records show the request date in place of the examination date.
                    yield return !viewModel.IsGdt
                        ? Create(PatientInfoItemEnum.ExaminationDate, viewModel)
                        : Create(PatientInfoItemEnum.RequestDate, viewModel);
                    yield return Create(PatientInfoItemEnum.Memo, viewModel);
                    if (viewModel.IsGdt)
                    {
                        yield return Create(PatientInfoItemEnum.Age, viewModel);
                    }

                    yield return Create(PatientInfoItemEnum.Referrer, viewModel);

                    // GDT patients end with body measurements and a remark. Other patients get
                    // insurance, age and weight, then Diagnosis for Noah or BodyHeight otherwise.
                    if (viewModel.IsGdt)
                    {
                        yield return Create(PatientInfoItemEnum.BodyHeight, viewModel);
                        yield return Create(PatientInfoItemEnum.BodyMass, viewModel);
                        yield return Create(PatientInfoItemEnum.BodyMassIndex, viewModel);
                        yield return Create(PatientInfoItemEnum.Remark, viewModel);
                    }
                    else
                    {
                        yield return Create(PatientInfoItemEnum.Insurance, viewModel);
                        yield return Create(PatientInfoItemEnum.Age, viewModel);
                        yield return Create(PatientInfoItemEnum.Weight, viewModel);
                        yield return viewModel.IsNoah
                            ? Create(PatientInfoItemEnum.Diagnosis, viewModel)
                            : Create(PatientInfoItemEnum.BodyHeight, viewModel);
                    }

                    break;
            }
        }
    }
}
