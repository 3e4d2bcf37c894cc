/*
 * SLCP The Smart Light Core Platform 
 */

namespace LANSAVAN.SLCP
{
  /// <summary>
  /// Each member's value is the CRC-8 generator polynomial in normal form with the implicit top bit
  /// dropped, so casting a member to byte gives the polynomial to use.
  /// </summary>
  public enum CRC8_POLY
  {
    CRC8 = 0xD5,
    CRC8_CCITT = 0x07,
    CRC8_DALLAS_MAXIM = 0x31,
    CRC8_SAE_J1850 = 0x1D,
    CRC_8_WCDMA = 0x9B,
  }

  /// <summary>
  /// Value types, so assigning one copies all fields.
  /// </summary>
  public struct Light_Info
  {  /* Ambient Light information */
    public int raw;              // raw value
    public int percent;
    public bool notification;   // indicates new value for light
  }
  
  public struct Acc_Tilt_Status
  {   /* Status of tilt sensors */
    public int lying;         
    public int orientation;    
    public int tap;
    public int shake;
  }

  public struct Acc_Info
  {     /* Accelerometer info */
    public int x;
    public int y;     
    public int z;              // Z axis value
    /// <summary>
    /// Nested struct, so it is copied with the accelerometer info.
    /// </summary>
    public Acc_Tilt_Status tilt_status;
  }

  public struct RGBLed
  {  /* RGBLed Info */
    public int r;
    public int g;
    public int b;
  }

  public struct RGBLed_Info
  {     
    public int x;
    public int y;
    public RGBLed color;
  }

  public struct Sensors_Th
  {  /* Read/Write threshold values for the sensors */
    /// <summary>
    /// Each sensor has a min and max pair.
    /// </summary>
    public int noise_min, noise_max;                  
    public int prox_min, prox_max;
    public int ambient_min, ambient_max;
  } 
}
