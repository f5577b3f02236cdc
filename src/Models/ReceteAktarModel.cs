/*
 * Defines the prescription payload that ReceteMapper fills and that is serialized as the data
 * field of a ReceteAktarRequest. Text fields are nullable strings, amounts are non-nullable
 * decimals, and the far and near lens details sit in two separate classes with identical members.
 */
namespace Selveria.Models
{
    public class ReceteAktarModel
    {
        // Kimlik/temel
        public string? SigortaliAdi { get; set; }
        public string? TCKimlikNo { get; set; }
        public string? Cinsiyet { get; set; }
        public string? Yakinlik { get; set; }
        public string? Kurum { get; set; }
        /// <summary>
        /// Filled from ReceteBilgileri.KatilimMuafiyet.
        /// </summary>
        public string? Muaf { get; set; }

        // Tesis
        public string? TesisKodu { get; set; }
        public string? TesisAdi { get; set; }

        // Reçete/Teşhis
        public string? ReceteNo { get; set; }
        public string? ReceteTarihi { get; set; }
        public string? MuracaatTarih { get; set; }
        /// <summary>
        /// Filled from ReceteBilgileri.TeslimTarihi.
        /// </summary>
        public string? VerilisTarihi { get; set; }
        public string? ProtokolNo { get; set; }
        public string? Teshis { get; set; }

        // Doktor/Branş/E-reçete
        public string? DrAdi { get; set; }
        public string? DrTescilNo { get; set; }
        public string? DrUzmanlik { get; set; }
        public string? Brans { get; set; }
        public string? EReceteNo { get; set; }
        /// <summary>
        /// Set by ReceteMapper from the local clock when the model is built, not taken from the
        /// input.
        /// </summary>
        public string? KayitTarihi { get; set; }

        // Çerçeve (üst-düzey)
        public string? CerceveTuru { get; set; }
        public string? CerceveKarekod { get; set; }
        public string? CerceveUBBAdi { get; set; }

        // Göz detayları
        public UzakDetay? UzakReceteDetaylari { get; set; }
        public YakinDetay? YakinReceteDetaylari { get; set; }

        // Tutarlar
        public decimal CamTutari { get; set; }
        public decimal CerceveTutari { get; set; }
        public decimal ReceteNetTutari { get; set; }
        public decimal SigortalininOdeyecegiKatilimPayi { get; set; }
        public decimal SigortaliMuayeneUcreti { get; set; }
        public decimal SigortalininOdeyecegiTutar { get; set; }
        /// <summary>
        /// Taken from ReceteBilgileri.Toplam, or from ToplamGozlukTutari when Toplam is null.
        /// </summary>
        public decimal Toplam { get; set; }

        // Beyan Açıklama
        public string? BeyanAciklama { get; set; }
    }

    /// <summary>
    /// The members are lower camel case. System.Text.Json with default options writes names as
    /// declared, so the JSON carries "karekod" here but "SigortaliAdi" on the outer model.
    /// </summary>
    public class UzakDetay
    {
        public string? karekod { get; set; }
        public string? cerceveTuru { get; set; }
        public string? ubbAdi { get; set; }
        public string? camRenk { get; set; }
        public string? camTip { get; set; }
        public string? camUrunAdi { get; set; }
        public string? sagSferik { get; set; }
        public string? sagSilendirik { get; set; }
        public string? sagAks { get; set; }
        public string? solSferik { get; set; }
        public string? solSilendirik { get; set; }
        public string? solAks { get; set; }
    }

    /// <summary>
    /// YakinDetay mirrors UzakDetay member for member. A change to one needs the same change to the
    /// other and to both initializer blocks in ReceteMapper.
    /// </summary>
    public class YakinDetay
    {
        public string? karekod { get; set; }
        public string? cerceveTuru { get; set; }
        public string? ubbAdi { get; set; }
        public string? camRenk { get; set; }
        public string? camTip { get; set; }
        public string? camUrunAdi { get; set; }
        public string? sagSferik { get; set; }
        public string? sagSilendirik { get; set; }
        public string? sagAks { get; set; }
        public string? solSferik { get; set; }
        public string? solSilendirik { get; set; }
        public string? solAks { get; set; }
    }
}
