/*
 * Captures a photo for the printer. TakePicture enables the picture camera and raises a flag. The
 * next OnPostRender reads the rendered pixels into a texture sized to the capture render texture,
 * encodes them as PNG and passes the bytes to the printer. The flag clears after one render
 * whether or not the printer could print.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationCamera : MonoBehaviour
    {
        [SerializeField]
        RenderTexture screenCapture;
        [SerializeField]
        StreetPoliceStationPrinterArea printer;
        [SerializeField]
        EffectController effect;
        [SerializeField]
        Camera pictureCamera;
        bool takePic;
        Texture2D cameraTex;

        private void Awake()
        {
            cameraTex = new Texture2D(screenCapture.width, screenCapture.height);
            cameraTex.name = "TakePicture";
        }

        public void TakePicture()
        {
            pictureCamera.enabled = true;
            takePic = true;
            effect.Play(0);
            LocalSceneManager.Instance.SoundPlayer.Play("SFX_Camera_Flash", transform);
        }

        private void OnPostRender()
        {
            if (takePic)
            {
                if (printer.CanPrint())
                {
                    // Reading only happens when the printer can take the picture, which skips the
                    // PNG encoding otherwise.
                    cameraTex.ReadPixels(new Rect(0, 0, screenCapture.width, screenCapture.height), 0, 0);
                    cameraTex.Apply();
                    byte[] bytes = cameraTex.EncodeToPNG();
                    printer.Print(bytes);
                }
                takePic = false;
            }
        }
    }
}
