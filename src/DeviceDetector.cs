/*
 * Sorts the running device into phone or tablet by the physical length of its screen diagonal, and
 * holds the phone-only sizes for fonts, the tracking bar and sentence rows. The sort runs once and
 * is cached in a static field.
 */
using UnityEngine;

public class DeviceDetector : MonoBehaviour
{
    public static float K_PHONE_DIAGONAL_INCHES_THRESHOLD = 8.0f;

    //Font size for text
    public static int K_PHONE_FONT_SIZE = 5;
    public static int K_PHONE_FEEDBACK_FONT_SIZE = 4;
	public static int K_PHONE_INVENTORY_FONT_SIZE = 4;

    //trackingBar
    public static float K_PHONE_SCALER_DELTA = 0.08f;
    public static float K_PHONE_INITIAL_SCALER = 1.07f;

    //sentences
    public static int K_PHONE_SENTENCE_BASE_PREFERRED_HEIGHT = 16;
    public static int K_PHONE_SENTENCE_DELTA_PREFERRED_HEIGHT = 8;
    public static float K_PHONE_SENTENCE_HEIGHT_ONELINE = 16.5f;
    public static float K_PHONE_SENTENCE_HEIGHT_DELTA = 14f;

    //Device detector
    private static DeviceType m_deviceType = DeviceType.None;

    /// <summary>
    /// The first read measures the screen and stores the result. Every later read returns the
    /// stored value, so the answer stays fixed for the rest of the session.
    /// </summary>
    public static DeviceType deviceType
    {
        get
        {
            if (m_deviceType == DeviceType.None)
            {
                m_deviceType = CheckDevice();
                return m_deviceType;
            }
            else
            {
                return m_deviceType;
            }
        }
    }

    private static DeviceType CheckDevice()
    {
        DeviceType finalDeviceType = DeviceType.Tablet;

        float width, height;
        width = Screen.currentResolution.width;
        float currentResolutionHeight = Screen.currentResolution.height;
        height = currentResolutionHeight;

        // Example: 1080x1920 pixels gives a diagonal of about 2203 pixels, and at 400 dpi that is
        // about 5.5 inches. This is below the 8-inch threshold, so the result is Phone.
        float screenDiagonal = Mathf.Sqrt(width * width + height * height);

        // If Screen.dpi is 0, the float division gives infinity or NaN. The comparison below then
        // fails, so the default Tablet is kept.
        float diaonalInInches = screenDiagonal / Screen.dpi;

        if (diaonalInInches < K_PHONE_DIAGONAL_INCHES_THRESHOLD)
        {
            finalDeviceType = DeviceType.Phone;
        }

        return finalDeviceType;
    }
}
