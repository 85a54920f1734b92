// The bridge's own wrapper of a native test-set callback object (TestsetCallbackInterface), handed to the engine by
// InitializeTestsetInterface. It only keeps the pointer (as an IntPtr) and whether the wrapper owns
// the callbacks, and reads them back; it never calls through the pointer.
using System;

internal class TestsetInterface
{
	private readonly IntPtr callbacks;
	private readonly bool ownsCallbacks;

	public unsafe TestsetInterface(TestsetCallbackInterface* callbacks, bool ownsCallbacks)
	{
		this.callbacks = (IntPtr)callbacks;
		this.ownsCallbacks = ownsCallbacks;
	}

	/// <summary>
	/// The native callback object.
	/// </summary>
	public IntPtr Callbacks
	{
		get
		{
			return callbacks;
		}
	}

	/// <summary>
	/// Whether this wrapper owns the callbacks.
	/// </summary>
	public bool OwnsCallbacks
	{
		get
		{
			return ownsCallbacks;
		}
	}
}
