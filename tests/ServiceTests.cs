/*
 * Checks three cached service slots. Each Get...Instance call returns the same native pointer on
 * every call, and each slot's target is the service's own GetInstance singleton. The test then
 * drives the services through their slots, setting the three name lists and calling Refresh, and
 * reads the results back on the singletons.
 */
using Agilent.CTD.Calibration;
using Xunit;

public unsafe class ServiceTests
{
	[Fact]
	public void CachedServicesAreMadeOnceAndDoTheirWork()
	{
		RefreshServiceRef* refreshSlot = Module1.GetRefreshServiceInstance();
		NameListServiceRef* nameListSlot = Module1.GetNameListServiceInstance();
		SecondRefreshServiceRef* secondRefreshSlot = Module1.GetSecondRefreshServiceInstance();
		Assert.True(refreshSlot != null && nameListSlot != null && secondRefreshSlot != null);
		Assert.True(refreshSlot == Module1.GetRefreshServiceInstance());
		Assert.True(nameListSlot == Module1.GetNameListServiceInstance());
		Assert.True(secondRefreshSlot == Module1.GetSecondRefreshServiceInstance());
		Assert.Same(RefreshService.GetInstance(), Module1.GetRefreshService(refreshSlot));
		Assert.Same(NameListService.GetInstance(), NativeCaller.Target(nameListSlot));
		Assert.Same(SecondRefreshService.GetInstance(), NativeCaller.Target(secondRefreshSlot));

		// Each name list is set from its own native string vector and read back in the same order.
		Module1.SetNamesA(nameListSlot, NativeCaller.Strings("a1", "a2"));
		Module1.SetNamesE(nameListSlot, NativeCaller.Strings("e1"));
		Module1.SetNamesF(nameListSlot, NativeCaller.Strings("f1", "f2", "f3"));
		Assert.Equal(new[] { "a1", "a2" }, NameListService.GetInstance().NamesA);
		Assert.Equal(new[] { "e1" }, NameListService.GetInstance().NamesE);
		Assert.Equal(new[] { "f1", "f2", "f3" }, NameListService.GetInstance().NamesF);

		// The counts are compared as deltas because the singletons live for the whole process.
		// Each Refresh must add exactly one.
		int refreshesBefore = RefreshService.GetInstance().RefreshCount;
		int secondRefreshesBefore = SecondRefreshService.GetInstance().RefreshCount;
		Module1.Refresh(refreshSlot);
		Module1.Refresh(secondRefreshSlot);
		Assert.Equal(refreshesBefore + 1, RefreshService.GetInstance().RefreshCount);
		Assert.Equal(secondRefreshesBefore + 1, SecondRefreshService.GetInstance().RefreshCount);
	}
}
