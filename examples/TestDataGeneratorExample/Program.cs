/*
 * Example (Windows only): does the opener's part for 031's simulation window. It creates the window with
 * a device list, prints each record the window transfers, and shows it until it is closed. Transferring
 * signs the records: without DRATELIO_TESTDATA_SIGNING_KEY_FILE a key pair is created for this run.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        if (Environment.GetEnvironmentVariable("DRATELIO_TESTDATA_SIGNING_KEY_FILE") == null)
        {
            var keyFile = Path.Combine(Path.GetTempPath(), "TestDataGeneratorExample-signing-key.xml");
            using (var rsa = RSA.Create(2048)) File.WriteAllText(keyFile, rsa.ToXmlString(true));
            Environment.SetEnvironmentVariable("DRATELIO_TESTDATA_SIGNING_KEY_FILE", keyFile);
        }

        var application = new Application();
        var devices = new ObservableCollection<DeviceTypeViewModel>
        {
            new DeviceTypeViewModel(DeviceEnum.Zodiac),
            new DeviceTypeViewModel(DeviceEnum.MA_25),
            new DeviceTypeViewModel(DeviceEnum.Touch)
        };
        var window = new MainWindow(devices);
        window.TestDataTransfered += testData => Console.WriteLine($"Transferred: {testData.DeviceType} {testData.Name}");
        window.Show();
        application.Run();
    }
}
