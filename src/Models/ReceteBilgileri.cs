/*
 * Holds the prescription form data: company, patient, report, doctor and price fields. Most values
 * are strings, ReceteNo is a nullable int, and prices are nullable doubles that ReceteMapper turns
 * into decimals, reading null as 0.
 */
namespace Selveria.Models
{
    public class ReceteBilgileri
    {
        // Firma ve Personel Bilgileri
        public string FirmaAdi { get; set; }
        public string AdresBilgisi { get; set; }
        public string MesulMudur { get; set; }
        public string Telefon { get; set; }

        // Hasta Bilgileri
        public string TcKimlik { get; set; }
        public string YakinTc { get; set; }
        public string Cinsiyet { get; set; }
        public string Kurum { get; set; }
        public string TesisKodu { get; set; }
        public string TesisAdi { get; set; }
        public string SigortaliAdi { get; set; }
        public string Yakinlik { get; set; }
        public string Yas { get; set; }

        public string SosyalGuvenlikNo { get; set; }
        public string SigortaliTuru { get; set; }
        public string EmekliKatilimPayi { get; set; }
        /// <summary>
        /// Copied into ReceteAktarModel.Muaf.
        /// </summary>
        public string KatilimMuafiyet { get; set; }

        // Rapor ve Reçete Bilgileri
        public int? ReceteNo { get; set; }
        public string MuracaatTarihi { get; set; }
        public string ProtokolNo { get; set; }
        public string ReceteTarihi { get; set; }
        /// <summary>
        /// Copied into ReceteAktarModel.VerilisTarihi.
        /// </summary>
        public string TeslimTarihi { get; set; }
        public string Teshis { get; set; }
        public string DrAdi { get; set; }
        public string DrUzmanlik { get; set; }
        public string EReceteNo { get; set; }
        public string DrTescilNo { get; set; }
        public string DrBrans { get; set; }

        public string ProvizyonTipi { get; set; }
        public string ReceteTipi { get; set; }

        // Fiyat Bilgileri
        public double? CamTutari { get; set; }
        public double? CerceveTutari { get; set; }
        public double? Toplam { get; set; }
        public double? SigortalininOdeyecegiKatilimPayi { get; set; }
        public double? SigortaliMuayeneUcreti { get; set; }
        public double? SigortaToplam { get; set; }
        /// <summary>
        /// Used for the model's Toplam only when Toplam above is null.
        /// </summary>
        public double? ToplamGozlukTutari { get; set; }
        public double? SigortalininOdeyecegiTutar { get; set; }
        public double? ReceteNetTutar { get; set; }

        // Beyan açıklaması (tam metin)
        public string BeyanAciklama { get; set; }
    }
}
