/*
 * Builds the main window and sends every user action to a PritatraDevice. The settings grid is
 * generated from settingFields by reflection. Each field's declared type picks its editor, and the
 * editors dictionary stores that editor under the field name. ConnectDevice copies the device
 * fields into the editors, and SaveSettings copies them back before saving. Every button runs its
 * job through Run, which shows exceptions and then calls UpdateState, so the panels' enabled state
 * and the exchange log are refreshed after each click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ElraRex
{
    /// <summary>
    /// The main window: connects to a controller on the chosen port and offers every job on it.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The setting fields of PritatraDevice with their captions. modbusMaster is edited as the
        /// module type.
        /// </summary>
        private static readonly string[,] settingFields = new string[,]
        {
            { "beepEnabled", "Звуковой сигнал" },
            { "modbusSlave", "Modbus: адрес" },
            { "modbusNSlaves", "Modbus: ведомых модулей" },
            { "modbusNThermos", "Modbus: термостатов" },
            { "modbusNMfis", "Modbus: MFI" },
            { "modbusNMBGate", "Modbus: шлюзов" },
            { "modbusBaudrate", "Modbus: скорость" },
            { "modbusStopbits", "Modbus: стоп-биты" },
            { "modbusParity", "Modbus: чётность" },
            { "modbusTimeout", "Modbus: таймаут, мс" },
            { "gprsEnabled", "GPRS включён" },
            { "gprsApn", "GPRS: APN" },
            { "gprsLogin", "GPRS: логин" },
            { "gprsPassword", "GPRS: пароль" },
            { "wifiEnabled", "WiFi включён" },
            { "wifiSsid", "WiFi: сеть" },
            { "wifiPassword", "WiFi: пароль" },
            { "mqttHost", "MQTT: сервер" },
            { "mqttPort", "MQTT: порт" },
            { "mqttLogin", "MQTT: логин" },
            { "mqttPassword", "MQTT: пароль" },
        };

        /// <summary>
        /// Only read here: UpdateState needs it open to enable the panels and shows its
        /// allExchangeData as the log.
        /// </summary>
        private ComPortCommunication port = ComPortCommunication.getInstance();
        /// <summary>
        /// ConnectDevice replaces this on every connect. The button lambdas read the field when
        /// clicked, not when built, so they always reach the latest device.
        /// </summary>
        private PritatraDevice device = new PritatraDevice();

        private ComboBox portBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private Label infoLabel = new Label { Location = new Point(10, 0), Size = new Size(460, 70) };
        private ComboBox moduleBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// Keyed by PritatraDevice field name, so ConnectDevice and SaveSettings can turn each key
        /// back into a FieldInfo.
        /// </summary>
        private Dictionary<string, Control> editors = new Dictionary<string, Control>();
        private Label resultLabel = new Label { Location = new Point(0, 80), Size = new Size(460, 40) };
        /// <summary>
        /// Box i drives output i + 1; WriteOutputs gets their Checked values in array order.
        /// </summary>
        private CheckBox[] outputBoxes = new CheckBox[4];
        private TextBox logBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(490, 250), Size = new Size(460, 520) };
        private Panel settingsPanel = new Panel { Location = new Point(0, 45), Size = new Size(480, 735) };
        private Panel actionsPanel = new Panel { Location = new Point(490, 45), Size = new Size(460, 200) };

        public MainForm()
        {
            Text = "ElraRex";
            ClientSize = new Size(960, 780);

            portBox.Location = new Point(60, 10);
            portBox.Items.AddRange(ComPortCommunication.getPorts());
            Controls.Add(new Label { Text = "Порт:", Location = new Point(10, 13), AutoSize = true });
            Controls.Add(portBox);
            AddButton(this, "Подключить", 190, 8, ConnectDevice);
            // Goes through Run like every button, so UpdateState disables the panels once the port
            // is closed.
            AddButton(this, "Отключить", 340, 8, () => device.disconnect());

            TableLayoutPanel settingsTable = new TableLayoutPanel { ColumnCount = 2, Location = new Point(10, 75), Size = new Size(460, 610), AutoScroll = true };
            AddRow(settingsTable, "Тип модуля", moduleBox);
            for (int i = 0; i < settingFields.GetLength(0); i++)
            {
                // GetField finds only public fields, so every name in settingFields must be a
                // public field of PritatraDevice, or the form fails while being built.
                Type fieldType = typeof(PritatraDevice).GetField(settingFields[i, 0]).FieldType;
                // The cast gives the conditional one common type. NumericUpDown keeps its default
                // Minimum of 0, so a field value outside 0 to 10000000 makes ConnectDevice's Value
                // assignment throw, which Run reports.
                Control editor = fieldType == typeof(bool) ? new CheckBox()
                    : fieldType == typeof(int) ? (Control)new NumericUpDown { Maximum = 10000000 }
                    : new TextBox();
                editors[settingFields[i, 0]] = editor;
                // The table has two columns, so adding caption then editor fills exactly one row
                // per field.
                AddRow(settingsTable, settingFields[i, 1], editor);
            }
            settingsPanel.Controls.AddRange(new Control[] { infoLabel, settingsTable });
            AddButton(settingsPanel, "Сохранить настройки", 10, 695, SaveSettings);

            AddButton(actionsPanel, "Записать следующий S/N", 0, 0, WriteNextSerial);
            AddButton(actionsPanel, "Перезагрузить", 310, 0, () => device.RebootDevice());
            AddButton(actionsPanel, "WiFi", 0, 40, () => resultLabel.Text = "WiFi: " + device.GetWifi() + " дБм");
            AddButton(actionsPanel, "GSM", 115, 40, () => resultLabel.Text = "GSM: " + device.GetGsm() + " дБм");
            AddButton(actionsPanel, "RS485", 230, 40, () => resultLabel.Text = "RS485: " + device.GetRs485());
            AddButton(actionsPanel, "Входы", 345, 40, () => resultLabel.Text = device.GetInputs());
            actionsPanel.Controls.Add(resultLabel);
            for (int i = 0; i < outputBoxes.Length; i++)
            {
                outputBoxes[i] = new CheckBox { Text = "Выход " + (i + 1), Location = new Point(i * 85, 130), Width = 80 };
                actionsPanel.Controls.Add(outputBoxes[i]);
            }
            AddButton(actionsPanel, "Записать выходы", 0, 160, () => device.WriteOutputs(outputBoxes.Select(box => box.Checked).ToArray()));

            Controls.AddRange(new Control[] { settingsPanel, actionsPanel, logBox });
            // Sets the initial enabled state; the panels stay disabled until a connection
            // succeeds.
            UpdateState();
        }

        private void AddButton(Control parent, string text, int x, int y, Action action)
        {
            Button button = new Button { Text = text, Location = new Point(x, y), AutoSize = true };
            // Every button goes through Run, so no device exception escapes a click handler.
            button.Click += (sender, e) => Run(action);
            parent.Controls.Add(button);
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control editor)
        {
            editor.Width = 200;
            // Caption must be added before the editor so it lands in the left column.
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(editor);
        }

        /// <summary>
        /// Runs one job; an exception from the device is shown and the window stays usable.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка: " + ex.Message);
            }
            // Runs after success and failure alike, including a ConnectDevice that returned early,
            // so the panels follow the real connection state.
            UpdateState();
        }

        private void UpdateState()
        {
            settingsPanel.Enabled = actionsPanel.Enabled = device.isConnected && port.isOpen();
            // Carriage returns are removed first so that CR LF pairs are not doubled. For example,
            // "t\r\n" becomes "t\n" and then "t" plus one NewLine, which a multiline TextBox needs
            // to break lines.
            logBox.Text = port.allExchangeData.Replace("\r", "").Replace("\n", Environment.NewLine);
            // Moves the caret to the end so the newest exchange stays in view.
            logBox.SelectionStart = logBox.Text.Length;
            logBox.ScrollToCaret();
        }

        private void ConnectDevice()
        {
            // A fresh device means no field value from an earlier connection survives. A failed
            // connect also leaves this unconnected device in place.
            device = new PritatraDevice();
            // With no port chosen, SelectedItem is null and an empty name is passed instead.
            if (!device.connect((string)portBox.SelectedItem ?? ""))
            {
                MessageBox.Show("Не удалось подключиться к устройству.");
                return;
            }

            ShowInfo();
            moduleBox.Items.Clear();
            moduleBox.Items.AddRange(device.getAvailableModuleTypes());
            // modbusMaster true selects the base module type and false the extension type;
            // SaveSettings reverses this.
            moduleBox.SelectedItem = device.modbusMaster ? PritatraDevice.MODULE_TYPE_BASE : PritatraDevice.MODULE_TYPE_EXT;

            string[] connectionTypes = device.getAvailableConnectionTypes();
            foreach (KeyValuePair<string, Control> editor in editors)
            {
                // The unboxing casts below need the field's exact type, which holds because the
                // editor kind was chosen from that same type.
                object value = typeof(PritatraDevice).GetField(editor.Key).GetValue(device);
                if (editor.Value is CheckBox)
                    ((CheckBox)editor.Value).Checked = (bool)value;
                else if (editor.Value is NumericUpDown)
                    ((NumericUpDown)editor.Value).Value = (int)value;
                else
                    editor.Value.Text = (string)value;

                // Fields starting with gprs or wifi are editable only when that connection type is
                // offered; all other fields always are. With an empty list, every GPRS and WiFi
                // editor is disabled, yet SaveSettings still writes their values.
                editor.Value.Enabled = editor.Key.StartsWith("gprs") ? connectionTypes.Contains("GPRS")
                    : editor.Key.StartsWith("wifi") ? connectionTypes.Contains("WiFi")
                    : true;
            }
        }

        private void ShowInfo()
        {
            // Looks up the model's name and article by the device type read at connect.
            PritatraTypesInfo info = device.PritatraVariants[device.type];
            // The date shows only the month and year of connectionDT.
            infoLabel.Text = info.name + " (" + info.article + ")\n"
                + "Аппаратная версия: " + device.hwVersion + "   Версия ПО: " + device.swVersion
                + "   Дата: " + device.connectionDT.ToString("MM.yyyy") + "\n"
                + "Серийный номер: " + device.sernum;
        }

        private void SaveSettings()
        {
            // If nothing is selected, the null item is not equal to the base type, so modbusMaster
            // becomes false.
            device.modbusMaster = (string)moduleBox.SelectedItem == PritatraDevice.MODULE_TYPE_BASE;
            foreach (KeyValuePair<string, Control> editor in editors)
            {
                object value;
                if (editor.Value is CheckBox)
                    value = ((CheckBox)editor.Value).Checked;
                else if (editor.Value is NumericUpDown)
                    value = (int)((NumericUpDown)editor.Value).Value;
                else
                    value = editor.Value.Text;
                // SetValue succeeds only because each value's type matches the field that chose
                // the editor.
                typeof(PritatraDevice).GetField(editor.Key).SetValue(device, value);
            }

            if (device.saveAllParameters())
                MessageBox.Show("Настройки сохранены.");
            else
                MessageBox.Show("Не удалось сохранить настройки.");
        }

        private void WriteNextSerial()
        {
            // Reads its numbers from SNCodes.txt, taking the first line as the next serial number.
            SnLogPassReader reader = new SnLogPassReader();
            if (!reader.OpenFile())
            {
                MessageBox.Show("Не найден файл SNCodes.txt.");
                return;
            }

            string serial;
            try
            {
                // The catch below treats an IndexOutOfRangeException from ReadFirst as an empty
                // list.
                serial = reader.ReadFirst();
            }
            catch (IndexOutOfRangeException)
            {
                MessageBox.Show("Список серийных номеров в SNCodes.txt пуст.");
                return;
            }

            // The number is written before it is deleted from the list, so a failed write leaves
            // it there for the next try.
            if (!device.saveSerial(serial))
            {
                MessageBox.Show("Не удалось записать серийный номер.");
                return;
            }
            reader.DeleteFirst();
            // Set locally so ShowInfo shows the new number without reading it from the controller
            // again.
            device.sernum = serial;
            ShowInfo();
        }
    }
}
