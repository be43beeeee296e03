using System;
using Tests;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void DailyRewardOffersDayOneThenSkipsTheSameDay()
        {
            Player p = new Player();
            Assert.Contains("[Claim]", p.Screen());
            p.Do("press Claim");
            Assert.Contains("You have get 50 meats.", p.Screen());
            p.Do("press OK");
            Assert.Contains("[WildPlay]", p.Screen());

            p = p.Relaunch();
            Assert.DoesNotContain("[Claim]", p.Screen());
            Assert.Contains("[WildPlay]", p.Screen());
        }
    }
}
