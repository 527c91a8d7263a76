/*
 * A small developer window shown when no tester is present, holding a logging checkbox and a
 * language drop-down. Each user change creates a fresh DevEventArgs and raises OnLoggingChanged or
 * OnLanguageChanged. Each event fills only its own field and leaves the other at a neutral value.
 * The drop-down shows German display names, and FillLanguageDictionary maps each name to its
 * culture code, so the language event carries the code rather than the label. Subscribers must
 * attach before the user touches the controls, because a change raised with no subscriber is
 * simply dropped.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#endregion Using

namespace com.bravarex.piwis.Ipc.Client.Custom
{
    /// <summary>
    /// Eventklasse für FrmDevMode
    /// </summary>
    public class DevEventArgs : EventArgs
    {
        /// <summary>
        /// Logging An/Aus
        /// </summary>
        bool loggingActivated;
        /// <summary>
        /// Logging An/Aus
        /// </summary>
        public bool LoggingActivated
        {
            get { return this.loggingActivated; }
            set { this.loggingActivated = value; }
        }

        /// <summary>
        /// Aktuelle Sprache
        /// </summary>
        string currentLanguage;
        /// <summary>
        /// Aktuelle Sprache
        /// </summary>
        public string CurrentLanguage
        {
            get { return this.currentLanguage; }
            set { this.currentLanguage = value; }
        }
    }

    /// <summary>
    /// Klasse stellt das DEV Mode Fenster dar
    /// </summary>
    public class FrmDevMode : Form
    {
        /// <summary>
        /// Delegate Klasse für Sprachänderung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void LanguageChangedHandler(object sender, DevEventArgs e);

        /// <summary>
        /// Delegate Klasse für Loggingänderung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void LoggingChangedHandler(object sender, DevEventArgs e);


        /// <summary>
        /// Event für Loggingänderung
        /// </summary>
        public event LoggingChangedHandler OnLoggingChanged;

        /// <summary>
        /// Event für Sprachänderung
        /// </summary>
        public event LanguageChangedHandler OnLanguageChanged;

        /// <summary>
        /// Dictionary mit verwendeten Sprachen
        /// </summary>
        Dictionary<string, string> languages;

        /// <summary>
        /// CheckBox für die Protokollierung
        /// </summary>
        private CheckBox chkLogging;

        /// <summary>
        /// Dropdown-Liste für die Sprache
        /// </summary>
        private ComboBox cboLanguage;

        /// <summary>
        /// Gruppe für die Sprachauswahl
        /// </summary>
        private GroupBox groupBox1;

        /// <summary>
        /// Designer-Komponenten
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Ctor
        /// </summary>
        public FrmDevMode()
        {
            // The change handlers wired in InitializeComponent fire only on user interaction, so
            // the dictionary built next is in place before any lookup happens.
            InitializeComponent();

            FillLanguageDictionary();
        }

        /// <summary>
        /// Dictionary mit Sprachen füllen (Key: Deutsche Bezeichnung, Value: Sprachkürzel)
        /// </summary>
        void FillLanguageDictionary()
        {
            // Keys must match the combo box items in InitializeComponent character for character,
            // because cboLanguage_SelectedIndexChanged looks up the displayed text. An item with
            // no key here would throw KeyNotFoundException. Example: choosing "Spanisch" yields
            // "es-ES".
            this.languages = new Dictionary<string, string>();

            this.languages.Add("Deutsch", "de-DE");
            this.languages.Add("Englisch", "en-GB");
            this.languages.Add("US-Englisch", "en-US");
            this.languages.Add("Französisch", "fr-FR");
            this.languages.Add("Italienisch", "it-IT");
            this.languages.Add("Spanisch", "es-ES");
            this.languages.Add("Japanisch", "ja-JP");
            this.languages.Add("Chinesisch", "zh-CN");
            this.languages.Add("Russisch", "ru-RU");
            this.languages.Add("Portugiesisch", "pt-PT");
            this.languages.Add("Niederländisch", "nl-NL");
        }

        /// <summary>
        /// Aktuellen Wert des CheckBox-Controls für die Protokollierung lesen 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkLogging_CheckedChanged(object sender, EventArgs e)
        {
            // The language field is set to an empty string because this event reports only the
            // checkbox state.
            DevEventArgs ev = new DevEventArgs();
            ev.LoggingActivated = this.chkLogging.Checked;
            ev.CurrentLanguage = "";
            // Without a subscriber the new checkbox state is not passed on anywhere.
            if (OnLoggingChanged != null)
                OnLoggingChanged(this, ev);
        }

        /// <summary>
        /// Aktuellen Wert des Dropdown-Listen-Controls für die Sprache lesen und abhängig vom
        /// Ergebnis die korrekte Sprache vom FrmDevMode-Objekt zurückgeben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevEventArgs ev = new DevEventArgs();
            // LoggingActivated carries no meaning for this event and is always false. Receivers of
            // the language event read only CurrentLanguage.
            ev.LoggingActivated = false;
            // The selected item's text is the dictionary key. Example: selecting "Japanisch" sets
            // CurrentLanguage to "ja-JP".
            ev.CurrentLanguage = this.languages[this.cboLanguage.SelectedItem.ToString()];
            if (OnLanguageChanged != null)
                OnLanguageChanged(this, ev);
        }

        /// <summary>
        /// Verwendete Ressourcen freigeben
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen freigegeben werden sollen</param>
        protected override void Dispose(bool disposing)
        {
            // components is created only if designer components exist. The null check lets Dispose
            // run in either case, and base.Dispose then releases the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisiert die Controls des Fensters
        /// </summary>
        private void InitializeComponent()
        {
            this.chkLogging = new CheckBox();
            this.cboLanguage = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkLogging
            // 
            this.chkLogging.AutoSize = true;
            this.chkLogging.Location = new Point(12, 12);
            this.chkLogging.Name = "chkLogging";
            this.chkLogging.Size = new Size(153, 17);
            this.chkLogging.TabIndex = 0;
            this.chkLogging.Text = "Protokollierung einschalten";
            this.chkLogging.UseVisualStyleBackColor = true;
            this.chkLogging.CheckedChanged += new EventHandler(this.chkLogging_CheckedChanged);
            // 
            // cboLanguage
            // 
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Items.AddRange(new object[] {
                "Deutsch",
                "Englisch",
                "US-Englisch",
                "Französisch",
                "Italienisch",
                "Spanisch",
                "Japanisch",
                "Chinesisch",
                "Russisch",
                "Portugiesisch",
                "Niederländisch"});
            this.cboLanguage.Location = new Point(6, 19);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new Size(141, 21);
            this.cboLanguage.TabIndex = 1;
            this.cboLanguage.SelectedIndexChanged += new EventHandler(this.cboLanguage_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cboLanguage);
            this.groupBox1.Location = new Point(12, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(153, 54);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sprache umschalten";
            // 
            // FrmDevMode
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(180, 115);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkLogging);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDevMode";
            this.ShowIcon = false;
            this.Text = "DEV Mode";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
