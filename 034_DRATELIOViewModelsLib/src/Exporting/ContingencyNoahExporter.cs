/*
 * Picks the export path on each call. When the supplied test data includes OAE measurements, the
 * session is written as an XML file at the target; otherwise the writer-based export of
 * NoahExporter is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.ViewModelsLib.Exporting;

public class ContingencyNoahExporter(
    Func<IPatient, ISession, IWriter<string>> writerCreator,
    Func<IEnumerable<ITestData>>? testDataProvider = null)
    : NoahExporter(writerCreator)
{
    private Func<IEnumerable<ITestData>>? TestDataProvider { get; } = testDataProvider;

    public override bool Export(string target, IPatient patient, ISession session)
    {
        // A missing provider or a null result makes the comparison false, so the base path is
        // taken.
        if (TestDataProvider?.Invoke()?.Any(t => t.HasData<IOaeMeasurements>()) == true)
        {
            return new Integration.Xml.XmlExporter(TestDataProvider)
                .Export(target, patient, session);
        }

        else
            return base.Export(target, patient, session);
    }
}
