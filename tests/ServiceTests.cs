using Agilent.CTD.Calibration;
using Xunit;

public unsafe class ServiceTests
{
	[Fact]
	public void CachedServicesAreMadeOnceAndDoTheirWork()
	{
		RefreshServiceRef* x4Slot = Module1.GetRefreshServiceInstance();
		NameListServiceRef* whSlot = Module1.GetNameListServiceInstance();
		SecondRefreshServiceRef* w5Slot = Module1.GetSecondRefreshServiceInstance();
		Assert.True(x4Slot != null && whSlot != null && w5Slot != null);
		Assert.True(x4Slot == Module1.GetRefreshServiceInstance());
		Assert.True(whSlot == Module1.GetNameListServiceInstance());
		Assert.True(w5Slot == Module1.GetSecondRefreshServiceInstance());
		Assert.Same(RefreshService.GetInstance(), Module1.GetRefreshService(x4Slot));
		Assert.Same(NameListService.GetInstance(), NativeCaller.Target(whSlot));
		Assert.Same(SecondRefreshService.GetInstance(), NativeCaller.Target(w5Slot));

		Module1.SetNamesA(whSlot, NativeCaller.Strings("a1", "a2"));
		Module1.SetNamesE(whSlot, NativeCaller.Strings("e1"));
		Module1.SetNamesF(whSlot, NativeCaller.Strings("f1", "f2", "f3"));
		Assert.Equal(new[] { "a1", "a2" }, NameListService.GetInstance().NamesA);
		Assert.Equal(new[] { "e1" }, NameListService.GetInstance().NamesE);
		Assert.Equal(new[] { "f1", "f2", "f3" }, NameListService.GetInstance().NamesF);

		int x4Before = RefreshService.GetInstance().RefreshCount;
		int w5Before = SecondRefreshService.GetInstance().RefreshCount;
		Module1.Refresh(x4Slot);
		Module1.Refresh(w5Slot);
		Assert.Equal(x4Before + 1, RefreshService.GetInstance().RefreshCount);
		Assert.Equal(w5Before + 1, SecondRefreshService.GetInstance().RefreshCount);
	}
}
