using System.Linq;
using Xunit;

public class RecipeTests
{
	[Fact]
	public void FindRecipeMatchesRecipesWhoseMaterialsAreAllSupplied()
	{
		RecipeBook book = World.Book(
			World.Recipe("A", 1, 0, 1), World.Recipe("B", 1, 0, 1, 1), World.Recipe("C", 1, 0, 0, 0, 2), World.Recipe("D", 1, 0));
		var found = (Recipe[])book.FindRecipe(new[] { 1, 0, 1, 0, 0, 0 });
		Assert.Equal(new[] { "A", "D" }, found.Select(r => r.robotResourceId));
		Assert.Equal(false, book.FindRecipe(new int[3]));
	}

	[Fact]
	public void NextRobotRecipeDrawsFromTheMatchedRecipesUpToTheMachineGradeByProbability()
	{
		World.Machine().grade = 2;
		RecipeBook book = World.Book(
			World.Recipe("X", 1, 0, 0, 0, 0, 0, 0, 1), World.Recipe("A", 1, 0, 1), World.Recipe("B", 3, 2, 1), World.Recipe("C", 50, 3, 1));
		Assert.True(book.InitRecipeSet(new[] { 1, 0, 0, 0, 0, 0 }));
		var counts = Enumerable.Range(0, 4000).GroupBy(_ => book.NextRobotRecipe().robotResourceId).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(new[] { "A", "B" }, counts.Keys.OrderBy(k => k));
		Assert.InRange(counts["A"] / 4000.0, 0.2, 0.3);
	}
}
