/*
 * Checks that PlatformToolsManager reads package, version, locale and country data from
 * AndroidDevice, answers app lookups and opens the developer page. The constructor resets the
 * player and empties the launchable package table, so an app counts as installed only if a test
 * adds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlatformToolsManagerTests
{
	const string DeveloperPage = "http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
	readonly PlatformToolsManager tools;

	public PlatformToolsManagerTests()
	{
		Player.Reset();
		AndroidDevice.launchablePackages = new Dictionary<string, string>();
		tools = PlatformToolsManager.Instance;
	}

	[Fact]
	public void TestScreenStartInitializesTheVersions()
	{
		AndroidDevice.versionName = "2.3.1";
		AndroidDevice.versionCode = 42;
		// Building the ad test screen runs its start-up, which fills both versions; the code 42 is
		// kept as the string "42".
		AdTestScene.Build();
		Assert.Equal("2.3.1", PlatformToolsManager.Instance.clientVersion);
		Assert.Equal("42", PlatformToolsManager.Instance.clientVersionCode);
	}

	[Fact]
	public void GetAppBundleIdentifier()
	{
		AndroidDevice.packageName = "com.example.runner";
		Assert.Equal("com.example.runner", tools.GetAppBundleIdentifier());
	}

	[Fact]
	public void IsAppInstalled()
	{
		// The key alone makes the app count as installed; its value may be null.
		AndroidDevice.launchablePackages["com.example.other"] = null;
		Assert.True(tools.IsAppInstalled("com.example.other"));
		Assert.False(tools.IsAppInstalled("com.example.missing"));
		bool installed = true;
		// A null package name logs an exception message and returns false instead of throwing.
		Assert.Contains("exception", Game.Log(() => installed = tools.IsAppInstalled(null)));
		Assert.False(installed);
	}

	[Fact]
	public void GetDeviceUUID()
	{
		string uuid = tools.GetDeviceUUID();
		Assert.True(Guid.TryParse(uuid, out _));
		Assert.Equal(uuid.ToUpperInvariant(), uuid);
		Assert.NotEqual(uuid, tools.GetDeviceUUID());
	}

	[Fact]
	public void GetCurrentLanguage()
	{
		AndroidDevice.locale = "fr_FR";
		Assert.Equal("fr_FR", PlatformToolsManager.GetCurrentLanguage());
	}

	[Fact]
	public void GetGDPRCountryCode()
	{
		AndroidDevice.networkCountryIso = "de";
		Assert.Equal("de", tools.GetGDPRCountryCode());
	}

	[Fact]
	public void OpenMoregame()
	{
		Assert.Contains("OpenURL " + DeveloperPage, Game.Log(tools.OpenMoregame));
		// Without the store package the page opens as a URL; once that package is launchable, a
		// VIEW intent is started instead.
		AndroidDevice.launchablePackages["com.android.vending"] = "com.android.vending";
		Assert.Contains("startActivity android.intent.action.VIEW [android.intent.category.LAUNCHER, android.intent.category.BROWSABLE] " + DeveloperPage,
			Game.Log(tools.OpenMoregame));
	}
}
