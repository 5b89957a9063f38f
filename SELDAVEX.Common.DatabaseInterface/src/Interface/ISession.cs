/*
 * One measurement session of a patient: its names, dates, module, report and preview, and its
 * tests. GetInstance<ITest>() adds a new test; Save stores the session with its tests.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface ISession : IPropertyCollection, INotifyPropertyChanged
    {
        int Id { get; }

        string Name { get; set; }

        string Description { get; set; }

        string Report { get; set; }

        string ReportPath { get; set; }

        string Facility { get; set; }

        string ScreenerName { get; set; }

        string Image { get; set; }

        int MajorVersion { get; set; }

        int MinorVersion { get; set; }

        Guid ModuleId { get; set; }

        byte[] MetaData { get; set; }

        Guid ApplicationId { get; set; }

        DateTime CreateDate { get; set; }

        DateTime UpdateDate { get; set; }

        IProtocol Protocol { get; set; }

        IExaminer Examiner { get; }

        IPatient Patient { get; }

        IEnumerable<ITest> Tests { get; }

        void Save(bool isLogging = true);

        void Delete();

        T GetInstance<T>() where T : class;
    }
}
