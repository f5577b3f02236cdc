/*
 * Checks ReceteMapper's mapping from ReceteBilgileri and GozlukBilgileri to the transfer model. It
 * covers the order in which the total is chosen, that the frame fields take the Uzak values, that
 * a null amount becomes zero, and the guards on null arguments.
 */
using Selveria.Helpers;
using Selveria.Models;
using Xunit;

namespace Selveria.Tests
{
    public class ReceteMapperTests
    {
        /// <summary>
        /// For example, 1200 and 900 give 1200, null and 900 give 900, and two nulls give 0. The
        /// double inputs are compared as decimals.
        /// </summary>
        [Theory]
        [InlineData(1200.0, 900.0, 1200)]
        [InlineData(null, 900.0, 900)]
        [InlineData(null, null, 0)]
        public void Toplam_TakesToplam_ThenToplamGozlukTutari_ThenZero(double? toplam, double? gozlukTutari, decimal beklenen)
        {
            var r = new ReceteBilgileri { Toplam = toplam, ToplamGozlukTutari = gozlukTutari };

            Assert.Equal(beklenen, ReceteMapper.ToReceteAktarModel(r, new GozlukBilgileri()).Toplam);
        }

        [Fact]
        public void Frame_ComesFromUzak_AndNullAmountGoesAsZero()
        {
            var r = new ReceteBilgileri { CamTutari = 150.5, CerceveTutari = null };
            // Uzak and Yakin get distinct strings, so a Yakin value appearing in the result would
            // fail the asserts.
            var g = new GozlukBilgileri
            {
                UzakCerceveTuru = "uzak-tur", YakinCerceveTuru = "yakin-tur",
                UzakCerceveKarekod = "uzak-kod", YakinCerceveKarekod = "yakin-kod",
                UzakSagKarekod = "uzak-sag", UzakSolKarekod = "uzak-sol"
            };

            var data = ReceteMapper.ToReceteAktarModel(r, g);

            Assert.Equal("uzak-tur", data.CerceveTuru);
            Assert.Equal("uzak-kod", data.CerceveKarekod);
            Assert.Equal("uzak-sag", data.UzakReceteDetaylari!.karekod);
            Assert.Equal(150.5m, data.CamTutari);
            Assert.Equal(0m, data.CerceveTutari);
        }

        [Fact]
        public void NullArgument_Throws()
        {
            // The parameter name argument checks which parameter the exception names, so each null
            // has to be caught by its own guard.
            Assert.Throws<ArgumentNullException>("r", () => ReceteMapper.ToReceteAktarRequest(null!, new GozlukBilgileri(), "t", "k"));
            Assert.Throws<ArgumentNullException>("g", () => ReceteMapper.ToReceteAktarRequest(new ReceteBilgileri(), null!, "t", "k"));
        }
    }
}
