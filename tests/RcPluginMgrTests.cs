/*
 * Checks that CreateRedirectURL returns an empty string when no handler is attached, and otherwise
 * returns the attached handler's result for the given parameter.
 */
using System;

using PelvaNia.Framework;

using Xunit;

namespace PelvaNia.Framework.Tests
{
    public class RcPluginMgrTests
    {
        [Fact]
        public void CreateRedirectURLAsksTheHost()
        {
            RcPluginMgr pluginMgr = new RcPluginMgr();

            Assert.Equal(String.Empty, pluginMgr.CreateRedirectURL("Help"));

            pluginMgr.OnCreateRedirectURL += (redirectParam) => "https://example.test/?go=" + redirectParam;

            Assert.Equal("https://example.test/?go=Help", pluginMgr.CreateRedirectURL("Help"));
        }
    }
}
