/*
 * Builds the prescription transfer payload by merging a ReceteBilgileri (patient, facility, doctor
 * and amounts) with a GozlukBilgileri (far and near frame and lens data). ToReceteAktarModel
 * copies fields across, turns nullable doubles into decimals and stamps the current local time.
 * ToReceteAktarRequest wraps that model with the caller's token and key and the "recete_aktar"
 * request name, ready for ApiService.ReceteAktarAsync to post. Neither method keeps any state.
 */
using Selveria.Models;

namespace Selveria.Helpers
{
    public static class ReceteMapper
    {
        /// <summary>
        /// Both arguments are required, and a null one throws ArgumentNullException before any
        /// field is read. The top-level frame type and QR code come from the far (Uzak) fields.
        /// Each detail block takes the right-eye QR code of its distance and fills both ubbAdi and
        /// camUrunAdi from the lens type (CamTuru).
        /// </summary>
        public static ReceteAktarModel ToReceteAktarModel(ReceteBilgileri r, GozlukBilgileri g)
        {
            if (r == null) throw new System.ArgumentNullException(nameof(r));
            if (g == null) throw new System.ArgumentNullException(nameof(g));

            // ReceteNo is an int?, so 12345 becomes "12345" and null stays null. KayitTarihi is
            // local time in the format "yyyy-MM-ddTHH:mm:ss", with no offset. Each amount casts a
            // nullable double to decimal, and null becomes 0. Toplam falls back to
            // ToplamGozlukTutari and then to 0. An explicit double-to-decimal cast throws
            // OverflowException for NaN, infinity or values outside decimal's range.
            var data = new ReceteAktarModel
            {
                // Kimlik/temel
                SigortaliAdi = r.SigortaliAdi,
                TCKimlikNo = r.TcKimlik,
                Cinsiyet = r.Cinsiyet,
                Yakinlik = r.Yakinlik,
                Kurum = r.Kurum,
                Muaf = r.KatilimMuafiyet,

                // Tesis
                TesisKodu = r.TesisKodu,
                TesisAdi = r.TesisAdi,

                // Reçete/Teşhis
                ReceteNo = r.ReceteNo?.ToString(),
                ReceteTarihi = r.ReceteTarihi,
                MuracaatTarih = r.MuracaatTarihi,
                VerilisTarihi = r.TeslimTarihi,    // UI: "Teslim Tarihi" -> burada VerilisTarihi
                ProtokolNo = r.ProtokolNo,
                Teshis = r.Teshis,

                // Doktor/Branş/E-reçete
                DrAdi = r.DrAdi,
                DrTescilNo = r.DrTescilNo,
                DrUzmanlik = r.DrUzmanlik,
                Brans = r.DrBrans,
                EReceteNo = r.EReceteNo,

                // Çerçeve (üst-düzey)
                CerceveTuru = g.UzakCerceveTuru,   // UI örneğinde çoğunlukla Uzak türü kullanılıyor
                CerceveKarekod = g.UzakCerceveKarekod,
                CerceveUBBAdi = g.CerceveUBBAdi,     // UZAK/YAKIN aynı olduğunu varsayıyoruz

                KayitTarihi = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),

                // Göz detaylarını GozlukBilgileri'nden topla
                UzakReceteDetaylari = new UzakDetay
                {
                    karekod = g.UzakSagKarekod,
                    cerceveTuru = g.UzakCerceveTuru,
                    ubbAdi = g.UzakCamTuru,   // Genelde Ürün adı "Cam Türü" olarak düşünülüyor
                    camRenk = g.UzakCamRenk,
                    camTip = g.UzakCamTipi,
                    camUrunAdi = g.UzakCamTuru,
                    sagSferik = g.UzakSagSferik,
                    sagSilendirik = g.UzakSagSilendirik,
                    sagAks = g.UzakSagAks,
                    solSferik = g.UzakSolSferik,
                    solSilendirik = g.UzakSolSilendirik,
                    solAks = g.UzakSolAks,
                },
                YakinReceteDetaylari = new YakinDetay
                {
                    karekod = g.YakinSagKarekod,
                    cerceveTuru = g.YakinCerceveTuru,
                    ubbAdi = g.YakinCamTuru,
                    camRenk = g.YakinCamRenk,
                    camTip = g.YakinCamTipi,
                    camUrunAdi = g.YakinCamTuru,
                    sagSferik = g.YakinSagSferik,
                    sagSilendirik = g.YakinSagSilendirik,
                    sagAks = g.YakinSagAks,
                    solSferik = g.YakinSolSferik,
                    solSilendirik = g.YakinSolSilendirik,
                    solAks = g.YakinSolAks,
                },

                // Tutarlar
                CamTutari = (decimal?)r.CamTutari ?? 0m,
                CerceveTutari = (decimal?)r.CerceveTutari ?? 0m,
                ReceteNetTutari = (decimal?)r.ReceteNetTutar ?? 0m,
                SigortalininOdeyecegiKatilimPayi = (decimal?)r.SigortalininOdeyecegiKatilimPayi ?? 0m,
                SigortaliMuayeneUcreti = (decimal?)r.SigortaliMuayeneUcreti ?? 0m,
                SigortalininOdeyecegiTutar = (decimal?)r.SigortalininOdeyecegiTutar ?? 0m,
                Toplam = (decimal?)r.Toplam ?? (decimal?)r.ToplamGozlukTutari ?? 0m,

                // Beyan Açıklama
                BeyanAciklama = r.BeyanAciklama
            };

            return data;
        }
        /// <summary>
        /// token and key pass through unchanged. A null r or g throws from ToReceteAktarModel
        /// before any request object is built.
        /// </summary>
        public static ReceteAktarRequest ToReceteAktarRequest(ReceteBilgileri r, GozlukBilgileri g, string token, string key)
        {
            return new ReceteAktarRequest
            {
                token = token,
                key = key,
                istek = "recete_aktar",
                data = ToReceteAktarModel(r, g)
            };
        }
    }
}
