/*
 * Implements the native helper interface for Android by forwarding each call through P/Invoke to
 * exported functions of the UniversalMediaPlayer library. Player instance handles arrive as IntPtr
 * and are narrowed to Int32 before the native call. Texture fetching, texture updating, audio
 * sampling and log callback registration have no native counterpart here, so they do nothing or
 * return IntPtr.Zero.
 */
namespace UMP.Wrappers
{
    using System;
    using System.Runtime.InteropServices;

    internal class WrapperAndroid : INativeWrapperHelper
    {
        #region Fields and Properties
        #region External
        /// <summary>
        /// Each extern binds by name to a function exported from LIBRARY_NAME, and each one that
        /// takes an instance receives it as a 32-bit integer.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        private static extern Int32 UMPNativeInit();

        [DllImport(LIBRARY_NAME)]
        private static extern void UMPNativeUpdateIndex(Int32 mpInstance);

        [DllImport(LIBRARY_NAME)]
        private static extern void UMPNativeSetTexture(Int32 mpInstance, IntPtr texture);

        [DllImport(LIBRARY_NAME)]
        private static extern void UMPNativeSetPixelsBuffer(Int32 mpInstance, IntPtr buffer, int width, int height);

        [DllImport(LIBRARY_NAME)]
        private static extern void UMPNativeUpdateFrameBuffer(Int32 mpInstance);

        /// <summary>
        /// These four return native function pointers, which the matching public methods below pass
        /// back to the caller unchanged.
        /// </summary>
        [DllImport(LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUnityRenderCallback();

        [DllImport(LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetPlayCallback();

        [DllImport(LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUpdateSurfaceTextureCallback();

        [DllImport(LIBRARY_NAME)]
        private static extern IntPtr UMPNativeGetUpdateFrameBufferCallback();
        #endregion

        /// <summary>
        /// Always true, since nothing here checks whether the library can actually be loaded.
        /// </summary>
        public bool IsValid { get { return true; } }
        public string LibraryName { get { return LIBRARY_NAME; } }

        /// <summary>
        /// The DllImport attributes and LibraryName share this one constant, so they always name
        /// the same library.
        /// </summary>
        public const string LIBRARY_NAME = "UniversalMediaPlayer";
        #endregion

        #region INativeWrapperHelper

        public Int32 NativeHelperInit()
        {
            return UMPNativeInit();
        }

        public void NativeHelperUpdateIndex(IntPtr mpInstance)
        {
            // The cast narrows the handle to match the native Int32 parameter, so handles must fit
            // in 32 bits.
            UMPNativeUpdateIndex((Int32)mpInstance);
        }

        public void NativeHelperSetTexture(IntPtr mpInstance, IntPtr texture)
        {
            UMPNativeSetTexture((Int32)mpInstance, texture);
        }

        public IntPtr NativeHelperGetTexture(IntPtr mpInstance)
        {
            return IntPtr.Zero;
        }

        public void NativeHelperUpdateTexture(IntPtr mpInstance, IntPtr texture)
        {
        }

        public void NativeHelperSetPixelsBuffer(IntPtr mpInstance, IntPtr buffer, int width, int height)
        {
            UMPNativeSetPixelsBuffer((Int32)mpInstance, buffer, width, height);
        }

        public void NativeHelperUpdatePixelsBuffer(IntPtr mpInstance)
        {
            // The native name differs from the interface name; this updates the frame buffer for
            // the instance.
            UMPNativeUpdateFrameBuffer((Int32)mpInstance);
        }

        public IntPtr NativeHelperGetAudioSamples(IntPtr samples, Int32 length)
        {
            // The samples pointer and length are ignored.
            return IntPtr.Zero;
        }

        public IntPtr NativeHelperGetUnityRenderCallback()
        {
            return UMPNativeGetUnityRenderCallback();
        }

        public void NativeHelperSetUnityLogMessageCallback(IntPtr callback)
        {
        }

        public IntPtr NativeHelperPlayCallback()
        {
            return UMPNativeGetPlayCallback();
        }

        public IntPtr NativeHelperUpdateSurfaceTextureCallback()
        {
            return UMPNativeGetUpdateSurfaceTextureCallback();
        }

        public IntPtr NativeHelperUpdateFrameBufferCallback()
        {
            return UMPNativeGetUpdateFrameBufferCallback();
        }

        #endregion
    }
}
