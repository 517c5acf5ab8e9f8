/*
 * Checks FastAction: delegates run once each in the order added, and removing one that was never
 * added does nothing.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Xunit;

public class FastActionTests {
	[Fact]
	public void CallsEachDelegateOnceInOrderAndStopsWhenTheCurrentOneIsRemoved () {
		List<string> calls = new List<string>();
		FastAction list = new FastAction();
		Action a = () => calls.Add("a"), c = () => calls.Add("c"), b = null;
		b = () => { calls.Add("b"); list.Remove(b); };
		list.Add(a);
		list.Add(b);
		list.Add(a);
		list.Add(c);
		list.Remove(() => calls.Add("never added"));
		list.Call();
		list.Call();
		// The second add of a is ignored; the first Call gives a, then b, which removes itself and
		// ends that call; the second Call gives a and c.
		Assert.Equal("abac", string.Concat(calls));

		FastAction<int> withArgument = new FastAction<int>();
		int got = 0;
		withArgument.Add(n => got = n);
		withArgument.Call(7);
		Assert.Equal(7, got);
	}
}
