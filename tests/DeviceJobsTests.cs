/*
 * Tests PritatraDevice over the shared ComPortCommunication port against the controllers on COM1
 * and COM2. Each controller keeps its state for the whole run. The tests that change settings,
 * outputs or the serial number change only values that no other test checks, so the tests can run
 * in any order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace ElraRex.Tests
{
    /// <summary>
    /// The device jobs on the stand-in's COM1 (mez 1, hardware 3) and COM2 (mez 4, hardware 2).
    /// The port is static, so the tests of this one class run one after another.
    /// </summary>
    public class DeviceJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit calls this after each test, so the shared port is closed even when a test fails
        /// and the next test opens it afresh.
        /// </summary>
        public void Dispose()
        {
            ComPortCommunication.getInstance().Close();
        }

        private static PritatraDevice Connect(string port)
        {
            PritatraDevice device = new PritatraDevice();
            // Checks both the return value and the flag, since MainForm relies on isConnected.
            Assert.True(device.connect(port));
            Assert.True(device.isConnected);
            return device;
        }

        [Fact]
        public void ConnectReadsIdentityAndFullSettings()
        {
            PritatraDevice device = Connect("COM1");

            Assert.Equal(PritaTraTypes.Mez1, device.type);
            // COM1 greets with hardware 3.2 and software 1.14.
            Assert.Equal("3.2", device.hwVersion);
            Assert.Equal("1.14", device.swVersion);
            Assert.Equal(new DateTime(2023, 5, 1), device.connectionDT);
            Assert.Equal("21050017", device.sernum);
            Assert.True(device.beepEnabled);
            Assert.True(device.modbusMaster);
            Assert.Equal(0, device.modbusSlave);
            Assert.Equal(2, device.modbusNSlaves);
            Assert.Equal(9600, device.modbusBaudrate);
            Assert.Equal("internet", device.gprsApn);
            Assert.Equal("office", device.wifiSsid);
            Assert.Equal("broker.local", device.mqttHost);
            // Assert.Equal compares arrays element by element, so the order GPRS then WiFi is also
            // checked.
            Assert.Equal(new[] { "GPRS", "WiFi" }, device.getAvailableConnectionTypes());
        }

        [Fact]
        public void ConnectReadsOldSettingsList()
        {
            PritatraDevice device = Connect("COM2");

            Assert.Equal(PritaTraTypes.Mez4, device.type);
            // COM2 reports hardware 2.1, whose integer version is expected to be 2.
            Assert.Equal(2, device.hwVersionInt);
            Assert.Equal(3, device.modbusSlave);
            Assert.False(device.gprsEnabled);
            Assert.Empty(device.getAvailableConnectionTypes());
            // With no connection types and only the extension module type, MainForm disables every
            // GPRS and WiFi editor.
            Assert.Equal(new[] { PritatraDevice.MODULE_TYPE_EXT }, device.getAvailableModuleTypes());
        }

        [Fact]
        public void ConnectFailsWithoutPort()
        {
            PritatraDevice device = new PritatraDevice();

            Assert.False(device.connect(""));
            // COM9 is not among the port names, so opening it must fail just like an empty name.
            Assert.False(device.connect("COM9"));
            Assert.False(device.isConnected);
        }

        [Fact]
        public void SavedSettingsAreReadAfterReconnect()
        {
            PritatraDevice device = Connect("COM1");
            device.modbusNThermos = 3;
            device.modbusTimeout = 1000;
            device.mqttLogin = "new login";
            Assert.True(device.saveAllParameters());
            // Disconnect and reconnect make the values come back from the controller rather than
            // from the device object.
            device.disconnect();

            device = Connect("COM1");

            Assert.Equal(3, device.modbusNThermos);
            Assert.Equal(1000, device.modbusTimeout);
            Assert.Equal("new login", device.mqttLogin);
        }

        [Fact]
        public void RebootDropsUnsavedSetting()
        {
            PritatraDevice device = Connect("COM2");
            // saveParameter takes the controller's key name, not the PritatraDevice field name.
            Assert.True(device.saveParameter("wifi.ssid", "unsaved"));
            Assert.True(device.RebootDevice());
            device.disconnect();

            // COM2 starts with an empty SSID, and the reboot discards the unsaved value.
            Assert.Equal("", Connect("COM2").wifiSsid);
        }

        [Fact]
        public void SerialNumberFromListIsWrittenAndRemoved()
        {
            string previous = Directory.GetCurrentDirectory();
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // SNCodes.txt is written and read by relative name, so a fresh temporary folder keeps
            // the test away from any real list. The finally block restores the directory for later
            // tests.
            Directory.SetCurrentDirectory(folder);
            try
            {
                File.WriteAllLines("SNCodes.txt", new[] { "21050101", "21050102" });
                PritatraDevice device = Connect("COM2");
                // COM2 has no serial number, which the device reports as NO DATA.
                Assert.Equal("NO DATA", device.sernum);

                SnLogPassReader reader = new SnLogPassReader();
                Assert.True(reader.OpenFile());
                Assert.True(device.saveSerial(reader.ReadFirst()));
                // The same order as WriteNextSerial: write the number first, then delete it from
                // the list.
                Assert.True(reader.DeleteFirst());
                device.disconnect();

                Assert.Equal("21050101", Connect("COM2").sernum);
                // Only the first number is consumed; the second stays for the next device.
                Assert.Equal(new[] { "21050102" }, File.ReadAllLines("SNCodes.txt"));
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SignalLevelsAreRead()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // en-US fixes the decimal point for the expected level texts. The old culture is
            // restored in finally because it belongs to the thread that runs later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                PritatraDevice device = Connect("COM1");
                Assert.Equal("-67.5", device.GetWifi());
                Assert.Equal("-81.25", device.GetGsm());

                // COM2 answers the WiFi query with an error line instead of a level, which is
                // expected to surface as FormatException.
                Assert.Throws<FormatException>(() => Connect("COM2").GetWifi());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OutputsAreReadBackOnInputs()
        {
            PritatraDevice device = Connect("COM1");
            device.WriteOutputs(new[] { true, false, true, true });

            // Outputs 1011 come back as inputs 1 to 4, with inputs 5 and 6 at 0; the text breaks
            // its line after input 3.
            Assert.Equal("Вход 1:1 Вход 2:0 Вход 3:1 \nВход 4:1 Вход 5:0 Вход 6:0 ", device.GetInputs());
        }

        [Fact]
        public void Rs485StateIsRead()
        {
            Assert.Equal("OK", Connect("COM1").GetRs485());
        }

        [Fact]
        public void DisconnectClosesPortAndLogHoldsCommands()
        {
            ComPortCommunication port = ComPortCommunication.getInstance();
            // The log grows across tests, so only the part after this point is checked.
            int start = port.allExchangeData.Length;
            Connect("COM1").disconnect();

            Assert.False(port.isOpen());
            string log = port.allExchangeData.Substring(start);
            Assert.Contains("t\n\r\n", log);
            Assert.Contains("config list\n\r\n", log);
            Assert.Contains("sernum ?\n\r\n", log);
            // Exit must follow the last connect query, so disconnect sends it after the serial
            // number was read.
            Assert.True(log.LastIndexOf("exit\n\r\n") > log.IndexOf("sernum ?"));
        }
    }
}
