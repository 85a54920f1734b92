using Agilent.CTD.Calibration;
using Xunit;

public unsafe class ServiceTests
{
	[Fact]
	public void CachedServicesAreMadeOnceAndDoTheirWork()
	{
		gz* x4Slot = Module1.au();
		c7* whSlot = Module1.aw();
		de* w5Slot = Module1.av();
		Assert.True(x4Slot != null && whSlot != null && w5Slot != null);
		Assert.True(x4Slot == Module1.au());
		Assert.True(whSlot == Module1.aw());
		Assert.True(w5Slot == Module1.av());
		Assert.Same(x4.a(), Module1.a(x4Slot));
		Assert.Same(wh.ay(), NativeCaller.Target(whSlot));
		Assert.Same(w5.a(), NativeCaller.Target(w5Slot));

		Module1.oe(whSlot, NativeCaller.Strings("a1", "a2"));
		Module1.og(whSlot, NativeCaller.Strings("e1"));
		Module1.oi(whSlot, NativeCaller.Strings("f1", "f2", "f3"));
		Assert.Equal(new[] { "a1", "a2" }, wh.ay().NamesA);
		Assert.Equal(new[] { "e1" }, wh.ay().NamesE);
		Assert.Equal(new[] { "f1", "f2", "f3" }, wh.ay().NamesF);

		int x4Before = x4.a().RefreshCount;
		int w5Before = w5.a().RefreshCount;
		Module1.qr(x4Slot);
		Module1.a(w5Slot);
		Assert.Equal(x4Before + 1, x4.a().RefreshCount);
		Assert.Equal(w5Before + 1, w5.a().RefreshCount);
	}
}
