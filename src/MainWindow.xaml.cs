/*
 * Hosts two WebView2 views that share one browser environment and profile folder, shows them one
 * at a time or side by side, and reads a form from webViewMedula so it can be sent to a service.
 * MainWindow_Loaded creates the environment, initializes both cores and attaches the navigation
 * and message handlers, and the view buttons reuse the same environment task and rearrange the
 * grid. When webViewMedula finishes loading the entry page, VeriCekSayfa injects a click listener
 * that posts a web message. CoreWebView2_WebMessageReceived then waits and calls VeriCek, which
 * runs page scripts through ExecScriptAsync, decodes them with ExtractJsonArray and SafeGet, and
 * fills ReceteBilgileri and GozlukBilgileri. VeriCek writes both to disk and, if the user agrees,
 * sends them through ApiService. Each view's zoom is kept in a property, reapplied around
 * navigations and scripts, and saved to settings only when it changes while neither view is
 * navigating.
 */
using CredentialManagement;
using Microsoft.Web.WebView2.Core;
using Selveria.Helpers;
using Selveria.Models;
using Selveria.Services;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Selveria
{
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starting value only; the constructor replaces it with the saved setting before the
        /// window loads.
        /// </summary>
        private double _zoomFactorSelveria = 1.0;
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Called by both zoom setters, so bindings see each new zoom value.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stored zoom for webViewSelveria. The setter raises the notification on every assignment,
        /// even when the value is unchanged, and does not itself change the view or save settings.
        /// </summary>
        public double ZoomFactorSelveria
        {
            get => _zoomFactorSelveria;
            set
            {
                _zoomFactorSelveria = value;
                OnPropertyChanged(nameof(ZoomFactorSelveria));
            }
        }
        private double _zoomFactorMedula = 1.0;
        /// <summary>
        /// Stored zoom for webViewMedula, with the same setter behaviour as ZoomFactorSelveria.
        /// </summary>
        public double ZoomFactorMedula
        {
            get => _zoomFactorMedula;
            set
            {
                _zoomFactorMedula = value;
                OnPropertyChanged(nameof(ZoomFactorMedula));
            }
        }
        /// <summary>
        /// True from NavigationStarting to NavigationCompleted of webViewMedula. While this flag or
        /// IsSelveriaNavigating is set, both ZoomFactorChanged handlers ignore changes, so zoom
        /// changes that happen during a page load are not saved. It raises no change notification.
        /// </summary>
        public bool IsMedulaNavigating { get; set; }

        /// <summary>
        /// Same role for webViewSelveria. SelveriaNavigating sets it, and
        /// SelveriaNavigationCompleted or SetZoomSelveria clears it.
        /// </summary>
        public bool IsSelveriaNavigating { get; set; }

        // Created once in Loaded. The view buttons await the same one, so every core gets the
        // shared environment.
        private Task<CoreWebView2Environment>? _envTask;

        /// <summary>
        /// The saved zoom values are read here, so they are in place when MainWindow_Loaded applies
        /// them to the views.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += MainWindow_Loaded;
            ZoomFactorMedula = Selveria.Properties.Settings.Default.MedulaZoomValue;
            ZoomFactorSelveria = Selveria.Properties.Settings.Default.SelveriaZoomValue;
        }
    }

    public partial class MainWindow
    {
        /// <summary>
        /// Runs once when the window loads. Because it is async void, an exception from any step,
        /// including after an await, is seen only by the catch below.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Browser data for both views is kept in this folder under the user's local
                // application data, so it persists between runs.
                var userDataFolder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "MyWebViewProfile");

                // The task is stored before it is awaited, so ShowMedula and ShowSelveria await
                // this same environment even when clicked while it is still being created.
                var env = await (_envTask = CoreWebView2Environment.CreateAsync(null, userDataFolder));


               // Applied to the controls before their cores exist; the NavigationStarting handlers
               // apply it again on each navigation.
               webViewMedula.ZoomFactor = ZoomFactorMedula;
               webViewSelveria.ZoomFactor = ZoomFactorSelveria;

                // Attached before EnsureCoreWebView2Async so it runs when that initialization
                // completes. It turns on password autosave and general autofill for the view's
                // profile.
                webViewSelveria.CoreWebView2InitializationCompleted += (s, args) =>
                {
                    if (webViewSelveria.CoreWebView2 != null)
                    {
                        var profile = webViewSelveria.CoreWebView2.Profile;
                        profile.IsPasswordAutosaveEnabled = true;
                        profile.IsGeneralAutofillEnabled = true;
                        webViewSelveria.ZoomFactor = ZoomFactorSelveria;
                    }

                };
                webViewMedula.CoreWebView2InitializationCompleted += (s, args) =>
                {
                    if (webViewMedula.CoreWebView2 != null)
                    {
                        var profile = webViewMedula.CoreWebView2.Profile;
                        profile.IsPasswordAutosaveEnabled = true;
                        profile.IsGeneralAutofillEnabled = true;
                    }
                };
                // The cores are created one after the other with the same environment.
                // CoreWebView2 is null until these awaits finish, so the subscriptions below must
                // come after them.
                await webViewSelveria.EnsureCoreWebView2Async(env);
                await webViewMedula.EnsureCoreWebView2Async(env);
                // Runs after every completed navigation in webViewMedula; VeriCekSayfa checks the
                // address itself.
                webViewMedula.CoreWebView2.NavigationCompleted += VeriCekSayfa;
                // App.Token is appended as a query parameter on this first load. ShowSelveria
                // navigates without it, and only when the view has no source yet.
                webViewSelveria.CoreWebView2.Navigate($"https://panel.selveria.example?token={App.Token}");

                // Any message posted from a page in webViewMedula starts a read, because the
                // handler does not look at the message content.
                this.webViewMedula.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;

                webViewMedula.CoreWebView2.NavigationStarting += MedulaNavigating;
                webViewSelveria.CoreWebView2.NavigationStarting += SelveriaNavigating;

                webViewSelveria.CoreWebView2.NavigationCompleted += SelveriaNavigationCompleted;
                webViewMedula.CoreWebView2.NavigationCompleted += MedulaNavigationCompleted;



            }
            catch (Exception ex)
            {
                // Shows the exception text. Handlers after the failing step stay unattached.
                MessageBox.Show($"WebView2 başlatılırken hata: {ex.Message}", "HATA", MessageBoxButton.OK, MessageBoxImage.Error);
            }



        }
        private void MedulaNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            IsMedulaNavigating = false;
        }

        private void SelveriaNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            IsSelveriaNavigating = false;
        }

        /// <summary>
        /// Sets the flag first and then reapplies the stored zoom, so the new page keeps the user's
        /// zoom. The ZoomFactorChanged event from this assignment is ignored because the flag is
        /// already set.
        /// </summary>
        private void SelveriaNavigating(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            IsSelveriaNavigating = true;

            webViewSelveria.ZoomFactor = ZoomFactorSelveria;
        }
        private void MedulaNavigating(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            IsMedulaNavigating = true;

            webViewMedula.ZoomFactor = ZoomFactorMedula;
        }

        /// <summary>
        /// Triggered by the listener that VeriCekSayfa injects. It waits 3000 ms and then reads the
        /// page as it is at that point. Each message starts its own read, so two quick clicks run
        /// VeriCek twice.
        /// </summary>
        private async void CoreWebView2_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {

            webViewMedula.ZoomFactor = ZoomFactorMedula;
            webViewSelveria.ZoomFactor = ZoomFactorSelveria;
            await Task.Delay(3000);


            await VeriCek();
        }

        /// <summary>
        /// Reads nine script results from webViewMedula in a fixed order and only then parses them.
        /// A failure in parsing, mapping, writing or sending is reported by the inner catch.
        /// </summary>
        private async Task VeriCek()
        {
            webViewMedula.ZoomFactor = ZoomFactorMedula;
            webViewSelveria.ZoomFactor = ZoomFactorSelveria;
            try
            {

                // Only this first script waits, for 1000 ms. It returns the text of each .ilabel2
                // inside the patient grid in document order, and the indexes used below depend on
                // that order.
                string hastaBilgileriJson = await ExecScriptAsync(@"
    (function() {
    return JSON.stringify(
        Array.from(document.querySelectorAll('#main_form\\:gridHastaBilgileri .ilabel2'))
            .map(label => label.textContent.trim())
    );
})()", 1000, "Hasta Bilgileri");


                // Array order: the grid labels first, then five input values, two selected-option
                // texts and the textarea. The number of labels is not fixed, so the positions of
                // the later entries shift with it. A missing element gives an empty string, which
                // keeps positions stable within each group.
                string receteBilgileriJson = await ExecScriptAsync(@"(function() {
    let receteLabelValues = Array.from(document.querySelectorAll('#main_form\\:gridReceteBilgileri .ilabel2'))
        .map(label => label.textContent.trim());
    let inputValues = [
        document.getElementById('main_form:verilisTarih')?.value || '',
        document.getElementById('main_form:muracaatTarih')?.value || '',
        document.getElementById('main_form:j_id_5q')?.value || '',
        document.getElementById('main_form:j_id_64')?.value || '',
        document.getElementById('main_form:j_id_68')?.value || ''
    ];
    let selectValues = [
        document.querySelector('#main_form\\:menuProvizyonTipi')?.selectedOptions[0]?.textContent.trim() || '',
        document.querySelector('#main_form\\:menuReceteTipi')?.selectedOptions[0]?.textContent.trim() || ''
    ];
    let textareaValue = document.querySelector(`textarea[name='main_form\\:j_id_5y']`)?.value.trim() || '';
    let allValues = [
        ...receteLabelValues,
        ...inputValues,
        ...selectValues,
        textareaValue
    ];
    return JSON.stringify(allValues);
})();", 0, "Reçete Bilgileri");



                // Five entries: two input values, two selected-option texts, and the checkbox
                // state as 'True' or 'False' with a capital first letter.
                string uzakGozlukBilgileriJson = await ExecScriptAsync(@"(function() {
    let uzakInputValues = [
        document.getElementById('main_form:text72')?.value || '',
        document.getElementById('main_form:text205')?.value || ''
    ];
    let uzakSelectValues = [
        document.querySelector('#main_form\\:menuCamTipiUzak')?.selectedOptions[0]?.textContent.trim() || '',
        document.querySelector('#main_form\\:menuCamRengiUzak')?.selectedOptions[0]?.textContent.trim() || ''
    ];
    let checkboxValue = document.getElementById('main_form:checkbox10')?.checked ? 'True' : 'False';
    let uzakGozlukValues = [
        ...uzakInputValues,
        ...uzakSelectValues,
        checkboxValue
    ];
    return JSON.stringify(uzakGozlukValues);
})();", 0, "Uzak Gözlük Bilgileri");



                // The container is the first .detaylarKutuCam element that has no id. If there is
                // none, the result is an empty array. getValue returns the selected option text
                // for a select, 'true' or 'false' in lower case for a checkbox, otherwise the
                // trimmed value, and '' when the element is missing, so there are always seven
                // entries.
                string uzakSagCamGozlukBilgileriJson = await ExecScriptAsync(@"(function() {
    const container = Array.from(document.querySelectorAll('.detaylarKutuCam'))
        .find(tbl => !tbl.id); // ID’siz tabloyu bul

    if (!container) return JSON.stringify([]);

    const getValue = (selector) => {
        const el = container.querySelector(selector);
        if (!el) return '';
        if (el.tagName === 'SELECT') return el.selectedOptions[0]?.textContent.trim() || '';
        if (el.type === 'checkbox') return el.checked ? 'true' : 'false';
        return el.value?.trim() || '';
    };

    const values = [
        getValue('#main_form\\:checkbox1'),
        getValue('#main_form\\:menu10'),
        getValue('#main_form\\:text63'),
        getValue('#main_form\\:menu11'),
        getValue('#main_form\\:text66'),
        getValue('#main_form\\:text68'),
        getValue('#main_form\\:j_id_7s')
    ];

    return JSON.stringify(values);
})();", 0, "Sağ Cam Gözlük Bilgileri");


                // Same seven-entry shape as the right-lens script, but the container is found by
                // id.
                string uzakSolCamGozlukBilgileriJson = await ExecScriptAsync(@"(function() {
    const container = document.getElementById('main_form:grid51');
    if (!container) return JSON.stringify([]);

    const getValue = (selector) => {
        const el = container.querySelector(selector);
        if (!el) return '';
        if (el.tagName === 'SELECT') return el.selectedOptions[0]?.textContent.trim() || '';
        if (el.type === 'checkbox') return el.checked ? 'true' : 'false';
        return el.value?.trim() || '';
    };

    const values = [
        getValue('#main_form\\:checkbox2'),
        getValue('#main_form\\:menu12'),
        getValue('#main_form\\:text76'),
        getValue('#main_form\\:menu13'),
        getValue('#main_form\\:text78'),
        getValue('#main_form\\:text80'),
        getValue('#main_form\\:textKarekodSolCam')
    ];

    return JSON.stringify(values);
})()", 0, "Sol Cam Gözlük Bilgileri");


                // Same five-entry layout as the far-distance script, and the checkbox is again
                // 'True' or 'False'.
                string yakinGozlukBilgileriJson = await ExecScriptAsync(@"(function() {
    let yakinInputValues = [
        document.getElementById('main_form:text145')?.value || '',
        document.getElementById('main_form:text203')?.value || ''
    ];

    let yakinSelectValues = [
        document.querySelector('#main_form\\:menuCamTipiYakin')?.selectedOptions[0]?.textContent.trim() || '',
        document.querySelector('#main_form\\:menu9')?.selectedOptions[0]?.textContent.trim() || ''
    ];

    let checkboxValueYakin = document.getElementById('main_form:checkbox11')?.checked ? 'True' : 'False';

    let yakinGozlukValues = [
        ...yakinInputValues,
        ...yakinSelectValues,
        checkboxValueYakin
    ];

    return JSON.stringify(yakinGozlukValues);
})();", 0, "Yakin Gözlük Bilgileri");


                // Same as the far-distance lens scripts, except that getValue takes a root, so the
                // last field is searched in the whole document rather than the container.
                string yakinSagCamBilgileriJson = await ExecScriptAsync(@"(function() {
    const container = document.getElementById('main_form:grid47');
    if (!container) return JSON.stringify([]);

    const getValue = (root, selector) => {
        const el = root.querySelector(selector);
        if (!el) return '';
        if (el.tagName === 'SELECT') return el.selectedOptions[0]?.textContent.trim() || '';
        if (el.type === 'checkbox') return el.checked ? 'true' : 'false';
        return el.value?.trim() || '';
    };

    const values = [
        getValue(container, '#main_form\\:checkbox12'),
        getValue(container, '#main_form\\:menu14'),
        getValue(container, '#main_form\\:text151'),
        getValue(container, '#main_form\\:menu15'),
        getValue(container, '#main_form\\:text153'),
        getValue(container, '#main_form\\:text155'),
        getValue(document, '#main_form\\:j_id_9x') // dışta olduğu için ""document"" üzerinden alınır
    ];

    return JSON.stringify(values);
})();", 0, "Yakın Sağ Cam Bilgileri");


                string yakinSolCamBilgileriJson = await ExecScriptAsync(@"(function() {
    const container = document.getElementById('main_form:grid55');
    if (!container) return JSON.stringify([]);

    const getValue = (root, selector) => {
        const el = root.querySelector(selector);
        if (!el) return '';
        if (el.tagName === 'SELECT') return el.selectedOptions[0]?.textContent.trim() || '';
        if (el.type === 'checkbox') return el.checked ? 'true' : 'false';
        return el.value?.trim() || '';
    };

    const values = [
        getValue(container, '#main_form\\:checkbox14'),
        getValue(container, '#main_form\\:menu16'),
        getValue(container, '#main_form\\:text162'),
        getValue(container, '#main_form\\:menu17'),
        getValue(container, '#main_form\\:text163'),
        getValue(container, '#main_form\\:text164'),
        getValue(document, '#main_form\\:j_id_ap') // dışarıdaki alan
    ];

    return JSON.stringify(values);
})()", 0, "Yakın Sol Cam Bilgileri");

                // Returns one string, not an array, so it does not go through ExtractJsonArray. Like
                // the arrays it comes JSON-encoded twice, so it is parsed twice.
                string BeyanJson = await ExecScriptAsync(@"(function() {
    const el = document.querySelector('#main_form\\:textareaBeyanAciklama');
    const value = el?.value?.trim() || '';
    return JSON.stringify(value);
})()", 0, "Beyan Açıklaması");


                // Every array, including a script's error text passed on by ExecScriptAsync, is
                // parsed inside this inner try, so a bad result shows the sending error message
                // rather than the reading one.
                try
                {
                    // Example: the script returns ["a","b"]. ResultAsJson is then the JSON string
                    // literal of that text, ExtractJsonArray unwraps it to the bare array text,
                    // and Deserialize gives {"a","b"}.
                    string hastaBilgileriActualJson = ExtractJsonArray(hastaBilgileriJson);
                    string[] hastaBilgileriArray = JsonSerializer.Deserialize<string[]>(hastaBilgileriActualJson);

                    string ReceteBilgileriActualJson = ExtractJsonArray(receteBilgileriJson);
                    string[] ReceteBilgileriArray = JsonSerializer.Deserialize<string[]>(ReceteBilgileriActualJson);

                    string UzakGozlukBilgileriActualJson = ExtractJsonArray(uzakGozlukBilgileriJson);
                    string[] UzakGozlukBilgileriArray = JsonSerializer.Deserialize<string[]>(UzakGozlukBilgileriActualJson);

                    string UzakSagCamBilgileriActualJson = ExtractJsonArray(uzakSagCamGozlukBilgileriJson);
                    string[] UzakSagCamBilgileriArray = JsonSerializer.Deserialize<string[]>(UzakSagCamBilgileriActualJson);

                    string UzakSolCamBilgileriActualJson = ExtractJsonArray(uzakSolCamGozlukBilgileriJson);
                    string[] UzakSolCamBilgileriArray = JsonSerializer.Deserialize<string[]>(UzakSolCamBilgileriActualJson);

                    string YakinGozlukBilgileriActualJson = ExtractJsonArray(yakinGozlukBilgileriJson);
                    string[] YakinGozlukBilgileriArray = JsonSerializer.Deserialize<string[]>(YakinGozlukBilgileriActualJson);

                    string YakinSagCamBilgileriActualJson = ExtractJsonArray(yakinSagCamBilgileriJson);
                    string[] YakinSagCamBilgileriArray = JsonSerializer.Deserialize<string[]>(YakinSagCamBilgileriActualJson);

                    string YakinSolCamBilgileriActualJson = ExtractJsonArray(yakinSolCamBilgileriJson);
                    string[] YakinSolCamBilgileriArray = JsonSerializer.Deserialize<string[]>(YakinSolCamBilgileriActualJson);

                    // For an empty textarea the script returns the two characters "", so the first
                    // pass gives that quoted text and the second gives an empty string. Error text
                    // in BeyanJson makes the first pass throw.
                    string BeyanAciklama = JsonSerializer.Deserialize<string>(JsonSerializer.Deserialize<string>(BeyanJson));


                    // SafeGet gives null for any index past the end, so a short array leaves the
                    // later fields null instead of throwing. SigortaliAdi joins entries 3 and 4
                    // with a space and trims it: "A" and "B" give "A B", "A" with a missing entry
                    // 4 gives "A", and both missing give an empty string, not null.
                    var recete = new ReceteBilgileri
                    {
                        TcKimlik = SafeGet(hastaBilgileriArray, 0),
                        EReceteNo = SafeGet(hastaBilgileriArray, 1),
                        YakinTc = SafeGet(hastaBilgileriArray, 2),
                        Yakinlik = SafeGet(hastaBilgileriArray, 7),
                        SigortaliAdi = $"{SafeGet(hastaBilgileriArray, 3)} {SafeGet(hastaBilgileriArray, 4)}".Trim(),
                        SosyalGuvenlikNo = SafeGet(hastaBilgileriArray, 5),
                        Cinsiyet = SafeGet(hastaBilgileriArray, 6),
                        Yas = SafeGet(hastaBilgileriArray, 12),
                        SigortaliTuru = SafeGet(hastaBilgileriArray, 8),
                        KatilimMuafiyet = SafeGet(hastaBilgileriArray, 11),
                        Kurum = SafeGet(hastaBilgileriArray, 9),
                        EmekliKatilimPayi = SafeGet(hastaBilgileriArray, 10),
                        TesisKodu = SafeGet(ReceteBilgileriArray, 6),
                        TesisAdi = SafeGet(ReceteBilgileriArray, 1),
                        ReceteTarihi = SafeGet(ReceteBilgileriArray, 0),
                        MuracaatTarihi = SafeGet(ReceteBilgileriArray, 4),
                        TeslimTarihi = SafeGet(ReceteBilgileriArray, 3),
                        ProtokolNo = SafeGet(ReceteBilgileriArray, 5),
                        DrAdi = SafeGet(ReceteBilgileriArray, 2),
                        DrTescilNo = SafeGet(ReceteBilgileriArray, 7),
                        Teshis = SafeGet(ReceteBilgileriArray, 10),
                        ProvizyonTipi = SafeGet(ReceteBilgileriArray, 8),
                        ReceteTipi = SafeGet(ReceteBilgileriArray, 9),
                        BeyanAciklama = BeyanAciklama
                    };



                    // Each Sferik and Silendirik value is the plain concatenation of two
                    // neighbouring entries: "x" and "y" give "xy". C# string concatenation treats
                    // null as empty, so if both entries are missing the result is "" rather than
                    // null.
                    var gozluk = new GozlukBilgileri
                    {
                        UzakCerceveTuru = SafeGet(UzakGozlukBilgileriArray, 0),
                        UzakCerceveKarekod = SafeGet(UzakGozlukBilgileriArray, 1),
                        UzakCamTipi = SafeGet(UzakGozlukBilgileriArray, 2),
                        UzakCamRenk = SafeGet(UzakGozlukBilgileriArray, 3),
                        UzakCamTuru = SafeGet(UzakGozlukBilgileriArray, 4),

                        UzakSagCam = SafeGet(UzakSagCamBilgileriArray, 0),
                        UzakSagSferik = SafeGet(UzakSagCamBilgileriArray, 1) + SafeGet(UzakSagCamBilgileriArray, 2),
                        UzakSagSilendirik = SafeGet(UzakSagCamBilgileriArray, 3) + SafeGet(UzakSagCamBilgileriArray, 4),
                        UzakSagAks = SafeGet(UzakSagCamBilgileriArray, 5),
                        UzakSagKarekod = SafeGet(UzakSagCamBilgileriArray, 6),

                        UzakSolCam = SafeGet(UzakSolCamBilgileriArray, 0),
                        UzakSolSferik = SafeGet(UzakSolCamBilgileriArray, 1) + SafeGet(UzakSolCamBilgileriArray, 2),
                        UzakSolSilendirik = SafeGet(UzakSolCamBilgileriArray, 3) + SafeGet(UzakSolCamBilgileriArray, 4),
                        UzakSolAks = SafeGet(UzakSolCamBilgileriArray, 5),
                        UzakSolKarekod = SafeGet(UzakSolCamBilgileriArray, 6),

                        YakinCerceveTuru = SafeGet(YakinGozlukBilgileriArray, 0),
                        YakinCerceveKarekod = SafeGet(YakinGozlukBilgileriArray, 1),
                        YakinCamTipi = SafeGet(YakinGozlukBilgileriArray, 2),
                        YakinCamRenk = SafeGet(YakinGozlukBilgileriArray, 3),
                        YakinCamTuru = SafeGet(YakinGozlukBilgileriArray, 4),

                        YakinSagCam = SafeGet(YakinSagCamBilgileriArray, 0),
                        YakinSagSferik = SafeGet(YakinSagCamBilgileriArray, 1) + SafeGet(YakinSagCamBilgileriArray, 2),
                        YakinSagSilendirik = SafeGet(YakinSagCamBilgileriArray, 3) + SafeGet(YakinSagCamBilgileriArray, 4),
                        YakinSagAks = SafeGet(YakinSagCamBilgileriArray, 5),
                        YakinSagKarekod = SafeGet(YakinSagCamBilgileriArray, 6),

                        YakinSolCam = SafeGet(YakinSolCamBilgileriArray, 0),
                        YakinSolSferik = SafeGet(YakinSolCamBilgileriArray, 1) + SafeGet(YakinSolCamBilgileriArray, 2),
                        YakinSolSilendirik = SafeGet(YakinSolCamBilgileriArray, 3) + SafeGet(YakinSolCamBilgileriArray, 4),
                        YakinSolAks = SafeGet(YakinSolCamBilgileriArray, 5),
                        YakinSolKarekod = SafeGet(YakinSolCamBilgileriArray, 6)
                    };


                    // Both files go to the user's local application-data folder (Selveria) and are
                    // overwritten on every read. They are written before the user is asked, so a "No"
                    // still leaves them on disk.
                    var klasor = Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Selveria")).FullName;
                    // Indented JSON of the objects just built; WriteAllText replaces any earlier
                    // file.
                    File.WriteAllText(System.IO.Path.Combine(klasor, "recete.json"), JsonSerializer.Serialize(recete, new JsonSerializerOptions { WriteIndented = true }));
                    File.WriteAllText(System.IO.Path.Combine(klasor, "gozluk.json"), JsonSerializer.Serialize(gozluk, new JsonSerializerOptions { WriteIndented = true }));


                    var sonuc = MessageBox.Show(
    "Optilaya aktarılsın mı?",
    "DRADAVEL",
    MessageBoxButton.YesNo);

                    if (sonuc == MessageBoxResult.Yes)
                    {
                        // The request is built from both objects plus App.Token and App.Key. It is
                        // sent only after the user answers Yes.
                        var request = ReceteMapper.ToReceteAktarRequest(recete, gozluk, App.Token, App.Key);
                        var api = new ApiService();
                        var result = await api.ReceteAktarAsync(request);

                        // Success depends only on status being exactly the string "true"; anything
                        // else shows result.message.
                        if (result.status == "true")
                        {
                            MessageBox.Show($"Reçete başarıyla Selveria'ya aktarıldı.\n\nLink:\n{result.link}",
                                            "Başarılı", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show($"Aktarım başarısız:\n{result.message}",
                                            "HATA", MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Veri gönderilirken bir hata oluştu. Lütfen tekrar deneyin.", "HATA", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception)
            {
                // Reached only for exceptions from the reading phase; the inner try handles
                // failures after that.
                MessageBox.Show("Veri çekilirken bir hata oluştu. Lütfen tekrar deneyin.", "HATA", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes one layer of JSON string encoding. Empty or whitespace input gives "[]", and so
        /// does a JSON null literal. Input that is not a JSON string comes back unchanged, and the
        /// caller's Deserialize&lt;string[]&gt; then either parses it or throws.
        /// </summary>
        public static string ExtractJsonArray(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return "[]";

            try
            {
                // Eğer iç içe string varsa onu da çöz
                var cleaned = JsonSerializer.Deserialize<string>(json);
                return cleaned ?? "[]";
            }
            catch
            {
                return json; // Zaten temizse olduğu gibi döndür
            }
        }

        // Güvenli erişim. The values arrive JSON-decoded, so they are returned unchanged.
        public static string? SafeGet(string[] array, int index)
        {
            if (array == null) return null;
            if (index >= array.Length) return null;
            return array[index];
        }
    }

    public partial class MainWindow
    {
        /// <summary>
        /// Runs after each completed navigation in webViewMedula. It waits 1000 ms and then, only
        /// on the entry page, adds the click listener to that page's document. Errors are only
        /// written to the console.
        /// </summary>
        private async void VeriCekSayfa(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {

            webViewMedula.ZoomFactor = ZoomFactorMedula;
            webViewSelveria.ZoomFactor = ZoomFactorSelveria;

            await Task.Delay(1000);
            try
            {
                string url = "https://gss.sgk.gov.tr/Optik_Firma2_Web/ereceteGiris.faces";
                string currentUrl = webViewMedula.CoreWebView2.Source;
                // Contains is used, so an address with a query string after the page path still
                // matches.
                if (currentUrl.Contains(url))
                {
                    // The listener posts 22 on each click. The value is not read, because
                    // CoreWebView2_WebMessageReceived reacts to any message. If the button is
                    // missing, only a console line is logged.
                    await webViewMedula.CoreWebView2.ExecuteScriptWithResultAsync(@"
const saveButtonLink = document.getElementById(`main_form:j_id_ge`);
if (saveButtonLink) {
    saveButtonLink.addEventListener('click', function () {
        console.log('Reçete kayıt edildi.');
        window.chrome.webview.postMessage(22);
    });
}else{console.log('Buton Bulunamadı.')}");

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HATA: " + ex.Message);
            }
        }

        /// <summary>
        /// The delay argument is a wait in milliseconds before the script runs.
        /// A failing script does not throw. It returns the description plus the error text, and
        /// that text only fails later when it is parsed as JSON.
        /// </summary>
        private async Task<string> ExecScriptAsync(string script, int delay, string desc)
        {
            try
            {
                // The wait comes before the script runs, so the script sees the page as it is
                // after the delay.
                await Task.Delay(delay);

                var result = await webViewMedula.CoreWebView2.ExecuteScriptWithResultAsync(script);
                Console.WriteLine(desc + " çalıştırıldı.");
                Console.WriteLine("Script Sonucu : " + result.ResultAsJson);
                if (result.Succeeded)
                {
                    // Returned without changes. For JSON.stringify output this is a quoted JSON
                    // string, which is why callers unwrap it with ExtractJsonArray.
                    return result.ResultAsJson;

                }
                else
                {
                    Console.WriteLine("Script Hatası : " + desc);
                    Console.WriteLine("Hata Mesajı : "+result.Exception?.Message);
                    return desc + " "+result.Exception?.Message;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Script çalıştırma sırasında hata: " + ex.Message);
                // The exception text stands in for the result, so it fails later when VeriCek
                // parses it as JSON.
                return ex.Message??"";
            }
        }

    }

    public partial class MainWindow
    {
        /// <summary>
        /// Leaves one star column with both views stacked in column 0. Callers decide which view is
        /// visible, and the splitter is hidden.
        /// </summary>
        private void ResetGridLayout()
        {
            WebViewGrid.ColumnDefinitions.Clear();
            WebViewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumn(webViewMedula, 0);
            Grid.SetColumn(webViewSelveria, 0);
   
            Grid.SetColumnSpan(webViewMedula, 1);
            Grid.SetColumnSpan(webViewSelveria, 1);

            webViewSplitter.Visibility = Visibility.Collapsed;

        
        }
        /// <summary>
        /// If this runs before Loaded finishes, the core is created with Loaded's shared environment.
        /// The login page is loaded only when the view is not already on a portal address.
        /// </summary>
        private async void ShowMedula(object sender, RoutedEventArgs e)
        {
            ResetGridLayout();
            webViewMedula.Visibility = Visibility.Visible;
            webViewSelveria.Visibility = Visibility.Collapsed;
            if (webViewMedula.CoreWebView2 == null)
                await webViewMedula.EnsureCoreWebView2Async(await _envTask!);

            // A null Source becomes "" so StartsWith can run. Any address under the portal path
            // keeps the current page instead of going back to login.
            string currentUrl = webViewMedula.Source?.ToString() ?? "";
            if (!currentUrl.StartsWith("https://gss.sgk.gov.tr/Optik_Firma2_Web"))
                webViewMedula.CoreWebView2.Navigate("https://gss.sgk.gov.tr/Optik_Firma2_Web/login.faces");
            // Removing and then adding keeps exactly one SetZoomMedula subscription however often
            // the button is clicked; removing a handler that is not attached does nothing.
            webViewMedula.NavigationCompleted -= SetZoomMedula;
            webViewMedula.NavigationCompleted += SetZoomMedula;
        }

        /// <summary>
        /// Attached to the control's NavigationCompleted, not the core's. It clears the same flag
        /// as MedulaNavigationCompleted and reapplies the stored zoom.
        /// </summary>
        private void SetZoomMedula(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            IsMedulaNavigating = false;
            webViewMedula.ZoomFactor = ZoomFactorMedula;
        }

        /// <summary>
        /// Same pattern as ShowMedula. Because MainWindow_Loaded has already navigated this view
        /// with the token, the untokened navigation happens only if the view still has no source.
        /// </summary>
        private async void ShowSelveria(object sender, RoutedEventArgs e)
        {
            ResetGridLayout();
            webViewMedula.Visibility = Visibility.Collapsed;
            webViewSelveria.Visibility = Visibility.Visible;
            if (webViewSelveria.CoreWebView2 == null)
                await webViewSelveria.EnsureCoreWebView2Async(await _envTask!);

            if (string.IsNullOrEmpty(webViewSelveria.Source?.ToString()))
                webViewSelveria.CoreWebView2.Navigate("https://panel.selveria.example");
            webViewSelveria.NavigationCompleted -= SetZoomSelveria;
            webViewSelveria.NavigationCompleted += SetZoomSelveria;
        }

        private void SetZoomSelveria(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            IsSelveriaNavigating = false;
            webViewSelveria.ZoomFactor = ZoomFactorSelveria;
        }

        /// <summary>
        /// The star, auto and star columns give both views equal widths with the splitter between
        /// them. Unlike the single-view buttons, it does not initialize cores, navigate, or reset
        /// column spans.
        /// </summary>
        private void ShowSplit(object sender, RoutedEventArgs e)
        {
            WebViewGrid.ColumnDefinitions.Clear();
            WebViewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            WebViewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            WebViewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Grid.SetColumn(webViewMedula, 0);
            Grid.SetColumn(webViewSelveria, 2);
            Grid.SetColumn(webViewSplitter, 1);

            webViewSplitter.Visibility = Visibility.Visible;
            webViewMedula.Visibility = Visibility.Visible;
            webViewSelveria.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Saves a zoom change made by the user right away. It skips the save while either view is
        /// navigating, so the zoom that MedulaNavigating reapplies, and any reset during a page
        /// load, are not stored.
        /// </summary>
        private void webViewMedula_ZoomFactorChanged(object sender, EventArgs e)
        {

                if (IsSelveriaNavigating || IsMedulaNavigating) return;

                ZoomFactorMedula = webViewMedula.ZoomFactor;
                Selveria.Properties.Settings.Default.MedulaZoomValue = ZoomFactorMedula;
                Selveria.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Same rule for webViewSelveria: it is saved immediately and skipped while either flag is
        /// set.
        /// </summary>
        private void webViewSelveria_ZoomFactorChanged(object sender, EventArgs e)
        {
                if (IsSelveriaNavigating || IsMedulaNavigating ) return;

            ZoomFactorSelveria = webViewSelveria.ZoomFactor;
            Selveria.Properties.Settings.Default.SelveriaZoomValue = ZoomFactorSelveria;
            Selveria.Properties.Settings.Default.Save();

       }
    }



    
}
