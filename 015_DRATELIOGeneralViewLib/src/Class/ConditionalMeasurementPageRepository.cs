using DRATELIO.GeneralViewLib.Pages;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Class
{
    /// <summary>
    /// A measurement page repository that allows the user to add conditional measurement pages. The page is then only selected if the condition is true for the given object.
    /// </summary>
    public class ConditionalMeasurementPageRepository : MeasurementPageRepository
    {
        protected readonly Dictionary<Type, (MeasurementPage, Predicate<object>)> m_conditionalMapping = new Dictionary<Type, (MeasurementPage, Predicate<object>)>();

        /// <param name="pageRepository">the initial PageRepository</param>
        /// <param name="fallbackMeasurementTypeFunc">a function delegate that provides the current measurement type</param>
        public ConditionalMeasurementPageRepository(PageRepository pageRepository, Func<ViewModelsLib.Enums.MeasurementTypeEnum> fallbackMeasurementTypeFunc) : base(pageRepository, fallbackMeasurementTypeFunc)
        {

        }

        /// <summary>
        /// Provides a page linked to the given object
        /// </summary>
        public override Page this[object key]
        {
            get
            {
                if (m_conditionalMapping.ContainsKey(key.GetType()) && m_conditionalMapping[key.GetType()].Item2(key))
                {
                    return m_conditionalMapping[key.GetType()].Item1;
                }
                else
                {
                    return base[key];
                }
            }
        }

        /// <summary>
        /// Adds a MeasurementPage associated with the given test type if the condition is met
        /// </summary>
        /// <typeparam name="T">the type which the page should be associated with</typeparam>
        /// <param name="measurementPage">the MeasurementPage</param>
        /// <param name="condition">the condition for the assocation of the page to the type</param>
        public void AddConditionalMeasurementPage<T>(MeasurementPage measurementPage, Predicate<object> condition) => m_conditionalMapping.Add(typeof(T), (measurementPage, condition));
    }
}
