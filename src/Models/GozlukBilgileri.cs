/*
 * Holds the far (Uzak) and near (Yakin) glasses data as plain strings: frame type and QR code,
 * lens type, colour and kind, and each eye's sphere, cylinder and axis. Prescription values are
 * never parsed, so whatever text is entered is passed on as is.
 */
namespace Selveria.Models
{
    public class GozlukBilgileri
    {
        // ÇERÇEVE BİLGİLERİ (Uzak / Yakın)
        public string UzakCerceveTuru { get; set; }
        public string YakinCerceveTuru { get; set; }
        public string UzakCerceveKarekod { get; set; }
        public string YakinCerceveKarekod { get; set; }
        /// <summary>
        /// A single CerceveUBBAdi serves both distances. ReceteMapper copies it into the model's
        /// top-level CerceveUBBAdi.
        /// </summary>
        public string CerceveUBBAdi { get; set; }

        // CAM BİLGİLERİ (Uzak / Yakın)
        public string UzakCamTuru { get; set; }
        public string YakinCamTuru { get; set; }
        public string UzakCamRenk { get; set; }
        public string YakinCamRenk { get; set; }
        public string UzakCamTipi { get; set; }
        public string YakinCamTipi { get; set; }

        // Uzak Sağ Göz
        public string UzakSagKarekod { get; set; }
        public string YakinSagKarekod { get; set; }
        public string UzakSagSferik { get; set; }
        public string YakinSagSferik { get; set; }
        public string UzakSagSilendirik { get; set; }
        public string YakinSagSilendirik { get; set; }
        public string UzakSagAks { get; set; }
        public string YakinSagAks { get; set; }
        public string UzakSagCamUrunAdi { get; set; }
        public string YakinSagCamUrunAdi { get; set; }
        public string UzakSagCam { get; set; }
        public string YakinSagCam { get; set; }

        // Uzak Sol Göz
        public string UzakSolKarekod { get; set; }
        public string YakinSolKarekod { get; set; }
        public string UzakSolSferik { get; set; }
        public string YakinSolSferik { get; set; }
        public string UzakSolSilendirik { get; set; }
        public string YakinSolSilendirik { get; set; }
        public string UzakSolAks { get; set; }
        public string YakinSolAks { get; set; }
        public string UzakSolCamUrunAdi { get; set; }
        public string YakinSolCamUrunAdi { get; set; }
        public string UzakSolCam { get; set; }
        public string YakinSolCam { get; set; }
    }
}
