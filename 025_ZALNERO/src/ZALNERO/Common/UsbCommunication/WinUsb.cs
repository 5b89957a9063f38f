/*
 * Declares the winusb.dll entry points and the USB structures they fill, so managed code can talk
 * to a USB device. A SafeFileHandle for the opened device goes to WinUsb_Initialize, which returns
 * an interface handle. That handle is then used for descriptor, interface, pipe and policy
 * queries, for control, read and write transfers, and is finally released with WinUsb_Free. Every
 * call returns false on failure, and because SetLastError is set, the cause can be read with
 * Marshal.GetLastWin32Error right after the call. Reads are either blocking, with a zero
 * Overlapped pointer, or overlapped, with completion collected through WinUsb_GetOverlappedResult;
 * WinUsb_AbortPipe cancels transfers still pending on a pipe.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace ZALNERO.Common.UsbCommunication
{
  /// <summary>
  /// This static class provides access to the WinUsb driver, the user-mode API to access USB devices.
  /// </summary>
  ///
#pragma warning disable SA1201 // do not reorder the code for better readibility of the C++ / C# mapping

  internal static class WinUsb
  {
    #region Static members

    /// <summary>
    /// Descriptor type codes from the USB specification, passed as the DescriptorType byte of
    /// WinUsb_GetDescriptor; 0x01 asks for the device descriptor that fills USB_DEVICE_DESCRIPTOR.
    /// </summary>
    public const int USB_DEVICE_DESCRIPTOR_TYPE = 0x01;
    /// <summary>
    /// 0x03 asks for a string descriptor, read through the byte[] overload together with a language
    /// ID and a string index taken from fields such as iProduct or iSerialNumber.
    /// </summary>
    public const int USB_STRING_DESCRIPTOR_TYPE = 0x03;

    /// <summary>
    /// Pipe policy identifiers for WinUsb_SetPipePolicy and WinUsb_GetPipePolicy; they are passed
    /// to the driver unchanged, so the numbers must match the WinUSB definitions exactly.
    /// </summary>
    public const uint SHORT_PACKET_TERMINATE = 1;
    public const uint AUTO_CLEAR_STALL = 2;
    /// <summary>
    /// This policy holds a timeout in milliseconds and goes through the uint overloads, while the
    /// on/off policies use the byte overloads with a value of 0 or 1.
    /// </summary>
    public const uint PIPE_TRANSFER_TIMEOUT = 3;
    public const uint IGNORE_SHORT_PACKETS = 4;
    public const uint ALLOW_PARTIAL_READS = 5;
    public const uint AUTO_FLUSH = 6;
    public const int RAW_IO = 7;

    // control transfer
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_ControlTransfer(IntPtr InterfaceHandle, WINUSB_SETUP_PACKET SetupPacket, [MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] Buffer, uint BufferLength, ref uint LengthTransferred, IntPtr Overlapped);

    // free
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_Free(IntPtr InterfaceHandle);

    // initialize
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_Initialize(SafeFileHandle DeviceHandle, ref IntPtr InterfaceHandle);

    // GetDescriptor
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_GetDescriptor(IntPtr InterfaceHandle, byte DescriptorType, byte Index, ushort LanguageID, out USB_DEVICE_DESCRIPTOR deviceDesc, uint BufferLength, out uint LengthTransfered);

    /// <summary>
    /// Overload for descriptors without a fixed size, such as string descriptors: BufferLength
    /// gives the array size, and LengthTransfered reports how many bytes the device actually
    /// returned, which can be fewer.
    /// </summary>
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_GetDescriptor(IntPtr InterfaceHandle, byte DescriptorType, byte Index, ushort LanguageID, [MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] Buffer, uint BufferLength, out uint LengthTransfered);

    // QueryDeviceInformation
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_QueryDeviceInformation(IntPtr InterfaceHandle, uint InformationType, ref uint BufferLength, out byte Buffer);

    // QueryInterfaceSettings
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_QueryInterfaceSettings(IntPtr InterfaceHandle, byte AlternateInterfaceNumber, out USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor);

    // QueryPipe
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_QueryPipe(IntPtr InterfaceHandle, byte AlternateInterfaceNumber, byte PipeIndex, out WINUSB_PIPE_INFORMATION PipeInformation);

    // SetPipePolicy
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_SetPipePolicy(IntPtr InterfaceHandle, byte PipeID, uint PolicyType, uint ValueLength, ref byte Value);

    // GetPipePolicy
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_GetPipePolicy(IntPtr InterfaceHandle, byte PipeID, uint PolicyType, ref uint ValueLength, out byte Value);

    // SetPipePolicy
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_SetPipePolicy(IntPtr InterfaceHandle, byte PipeID, uint PolicyType, uint ValueLength, ref uint Value);

    // GetPipePolicy
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_GetPipePolicy(IntPtr InterfaceHandle, byte PipeID, uint PolicyType, ref uint ValueLength, out uint Value);

    // ReadPipe
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_ReadPipe(IntPtr InterfaceHandle, byte PipeID, [MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] pBuffer, uint BufferLength, out uint LengthTransferred, IntPtr Overlapped);

    // ReadPipe
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static unsafe extern bool WinUsb_ReadPipe(IntPtr InterfaceHandle, byte PipeID, [MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] pBuffer, uint BufferLength, out uint LengthTransferred, NativeOverlapped* pOverlapped);

    // WritePipe
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_WritePipe(IntPtr InterfaceHandle, byte PipeID, [MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] pBuffer, uint BufferLength, out uint LengthTransferred, IntPtr Overlapped);

    // GetOverlappedResult
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static unsafe extern bool WinUsb_GetOverlappedResult(IntPtr InterfaceHandle, NativeOverlapped* pOverlapped, out uint lpNumberOfBytesTransferred, bool bWait);

    // AbortPipe
    [DllImport("winusb.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    public static extern bool WinUsb_AbortPipe(IntPtr InterfaceHandle, byte PipeID);

    #endregion Static members

    #region Enumerations

    /// <summary>
    /// Pipe kinds reported in WINUSB_PIPE_INFORMATION.PipeType; the implicit values 0 to 3 follow
    /// declaration order and must match the native enum, so the members must keep this order.
    /// </summary>
    public enum USBD_PIPE_TYPE
    {
      UsbdPipeTypeControl,
      UsbdPipeTypeIsochronous,
      UsbdPipeTypeBulk,
      UsbdPipeTypeInterrupt
    }

    #endregion Enumerations

    #region Structures

    /// <summary>
    /// Managed mirror of the standard configuration descriptor; readonly fields can only be set by
    /// marshaling or default initialization, so instances act as read-only snapshots in wire order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct USB_CONFIGURATION_DESCRIPTOR
    {
      public readonly byte bLength;
      public readonly byte bDescriptorType;
      /// <summary>
      /// wTotalLength counts this descriptor plus all the interface and endpoint descriptors that
      /// follow it.
      /// </summary>
      public readonly ushort wTotalLength;
      public readonly byte bNumInterfaces;
      public readonly byte bConfigurationValue;
      public readonly byte iConfiguration;
      public readonly byte bmAttributes;
      public readonly byte MaxPower;
    }

    /// <summary>
    /// Filled by the first WinUsb_GetDescriptor overload with USB_DEVICE_DESCRIPTOR_TYPE; with
    /// default packing every ushort falls on an even offset, giving the 18-byte wire layout with
    /// idVendor at offset 8 and idProduct at 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct USB_DEVICE_DESCRIPTOR
    {
      public readonly byte bLength;
      public readonly byte bDescriptorType;
      /// <summary>
      /// bcdUSB and bcdDevice are binary-coded decimal, so 0x0200 reads as version 2.00.
      /// </summary>
      public readonly ushort bcdUSB;
      public readonly byte bDeviceClass;
      public readonly byte bDeviceSubClass;
      public readonly byte bDeviceProtocol;
      public readonly byte bMaxPacketSize0;
      /// <summary>
      /// idVendor and idProduct together identify the product model of the connected device.
      /// </summary>
      public readonly ushort idVendor;
      public readonly ushort idProduct;
      public readonly ushort bcdDevice;
      /// <summary>
      /// These three are string descriptor indexes, not text; 0 means there is no string, and any
      /// other value is passed to the byte[] GetDescriptor overload with
      /// USB_STRING_DESCRIPTOR_TYPE.
      /// </summary>
      public readonly byte iManufacturer;
      public readonly byte iProduct;
      public readonly byte iSerialNumber;
      public readonly byte bNumConfigurations;
    }

    /// <summary>
    /// Result of WinUsb_QueryInterfaceSettings for one alternate setting; bNumEndpoints bounds the
    /// PipeIndex values that WinUsb_QueryPipe accepts, from 0 to bNumEndpoints - 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct USB_INTERFACE_DESCRIPTOR
    {
      public readonly byte bLength;
      public readonly byte bDescriptorType;
      public readonly byte bInterfaceNumber;
      public readonly byte bAlternateSetting;
      public readonly byte bNumEndpoints;
      public readonly byte bInterfaceClass;
      public readonly byte bInterfaceSubClass;
      public readonly byte bInterfaceProtocol;
      public readonly byte iInterface;
    }

    /// <summary>
    /// Result of WinUsb_QueryPipe; the PipeId it returns is the endpoint address used as PipeID in
    /// the read, write, policy and abort calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINUSB_PIPE_INFORMATION
    {
      public readonly USBD_PIPE_TYPE PipeType;
      /// <summary>
      /// In the USB endpoint address format, bit 7 set (for example 0x81) marks an IN pipe read
      /// with WinUsb_ReadPipe, and bit 7 clear (0x01) marks an OUT pipe written with
      /// WinUsb_WritePipe.
      /// </summary>
      public readonly byte PipeId;
      public readonly ushort MaximumPacketSize;
      public readonly byte Interval; // polling interval for interrupt pipes in ms or frames
    }

    /// <summary>
    /// Eight-byte USB setup packet passed by value to WinUsb_ControlTransfer; Pack = 1 rules out
    /// padding, so the fields sit at offsets 0, 1, 2, 4 and 6 as the wire format requires.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WINUSB_SETUP_PACKET
    {
      /// <summary>
      /// RequestType encodes direction, type and recipient; with bit 7 set, the data stage moves
      /// from device to host into Buffer.
      /// </summary>
      public byte RequestType;
      public byte Request;
      public ushort Value;
      public ushort Index;
      /// <summary>
      /// Length is the byte count of the data stage; the BufferLength given with the call limits
      /// how much can land in Buffer.
      /// </summary>
      public ushort Length;
    }

    #endregion Structures
  }
}
