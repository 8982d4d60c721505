// Stand-in for ZXing.Net.Mobile.Forms and ZXing.Mobile, which no registry here serves. The camera is a
// device: the host hands frames to the page, which decodes them with the served ZXing.Net and raises
// OnScanResult while scanning.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric();

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Content = customOverlay;
        }

        public bool IsScanning { get; set; }

        public bool IsTorchOn { get; private set; }

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        /// <summary>
        /// The host's call for one camera frame of 32-bit BGRA pixels.
        /// </summary>
        public Result ProcessFrame(byte[] pixels, int width, int height)
        {
            if (!IsScanning)
                return null;
            var result = reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.BGRA32));
            if (result != null)
                OnScanResult?.Invoke(result);
            return result;
        }
    }
}
