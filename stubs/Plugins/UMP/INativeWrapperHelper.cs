// Plug-in stand-in (UMP): the native helper interface that the platform wrappers implement.
using System;

namespace UMP.Wrappers
{
	public interface INativeWrapperHelper
	{
		Int32 NativeHelperInit();
		void NativeHelperUpdateIndex(IntPtr mpInstance);
		void NativeHelperSetTexture(IntPtr mpInstance, IntPtr texture);
		IntPtr NativeHelperGetTexture(IntPtr mpInstance);
		void NativeHelperUpdateTexture(IntPtr mpInstance, IntPtr texture);
		void NativeHelperSetPixelsBuffer(IntPtr mpInstance, IntPtr buffer, int width, int height);
		void NativeHelperUpdatePixelsBuffer(IntPtr mpInstance);
		IntPtr NativeHelperGetAudioSamples(IntPtr samples, Int32 length);
		IntPtr NativeHelperGetUnityRenderCallback();
		void NativeHelperSetUnityLogMessageCallback(IntPtr callback);
		IntPtr NativeHelperPlayCallback();
		IntPtr NativeHelperUpdateSurfaceTextureCallback();
		IntPtr NativeHelperUpdateFrameBufferCallback();
	}
}
