using Xunit;

public class ArrayUtilTests
{
	[Fact]
	public void IsEmptyTakesNullAndEmptyArraysAlike()
	{
		Assert.True(ArrayUtil.IsEmpty(null));
		Assert.True(ArrayUtil.IsEmpty(new int[0]));
		Assert.False(ArrayUtil.IsEmpty(new[] { 1 }));
	}
}
