/*
 * Checks that JSON.ParseJSON turns text into a Hashtable whose values are strings, nested
 * Hashtables or ArrayLists. Numbers come back as strings. Closing a nested object or list must add
 * no stray entry, and spaces and escaped quotes must be handled.
 */
using System.Collections;
using Xunit;

public class JsonTests
{
	[Fact]
	public void NestedObjectsAndListsAddNoEmptyKeyOrElementAfterThem()
	{
		Hashtable root = JSON.ParseJSON("{\"a\":{\"b\":\"1\"},\"c\":[[\"x\"],\"y\"],\"d\":\"\",\"e\":2}");
		// A count of exactly 4 rules out an extra key made after the nested object or list closes.
		Assert.Equal(4, root.Count);
		Assert.Equal("1", ((Hashtable)root["a"])["b"]);
		var list = (ArrayList)root["c"];
		Assert.Equal(2, list.Count);
		Assert.Equal("x", Assert.Single((ArrayList)list[0]));
		Assert.Equal("y", list[1]);
		Assert.Equal("", root["d"]);
		Assert.Equal("2", root["e"]);
	}

	[Fact]
	public void SpacesBetweenThePartsAreSkippedAndAnEscapedQuoteStaysInItsString()
	{
		// Newlines and spaces around colons, commas and brackets must be skipped, while the space
		// inside "x y" is kept.
		Hashtable root = JSON.ParseJSON("{\n  \"a\" : \"say \\\"hi\\\"\",\n  \"b\" : [ 1, 2 ],\n  \"c\" : \"x y\"\n}");
		Assert.Equal(3, root.Count);
		Assert.Equal("say \"hi\"", root["a"]);
		Assert.Equal(new ArrayList { "1", "2" }, (ArrayList)root["b"]);
		Assert.Equal("x y", root["c"]);
	}
}
