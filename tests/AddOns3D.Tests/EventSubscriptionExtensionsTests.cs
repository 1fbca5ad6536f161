using System;
using System.Collections.Generic;
using LanviTix.Utils.Utilities;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// SubscribeAsFirst of the LanviTix utilities (056) puts a handler first on the named event only, also where
    /// another event's name ends with that name (DoubleClick and Click).
    /// </summary>
    public class EventSubscriptionExtensionsTests
    {
        [Fact]
        public void SubscribingFirstToClickLeavesTheDoubleClickHandlersOnDoubleClick()
        {
            var source = new Clickable();
            var calls = new List<string>();
            source.DoubleClick += (s, e) => calls.Add("double");
            source.Click += (s, e) => calls.Add("click");

            source.SubscribeAsFirst(nameof(Clickable.Click), new EventHandler((s, e) => calls.Add("first")));
            source.RaiseClick();

            Assert.Equal(new[] { "first", "click" }, calls);
        }

        public class Clickable
        {
            public event EventHandler DoubleClick;

            public event EventHandler Click;

            public void RaiseClick() => this.Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
