using UnityEngine;

/// <summary>
/// Awards the design badges. A shipping badge comes once sBadgeRequirement robots of a kind have
/// been shipped in all; a unify badge once the factory holds uBadgeRequirement of a kind at the
/// same time. Each badge is awarded only once.
/// </summary>
public class BadgeManager
{
	public virtual void CheckShippingBadge(Recipe recipe)
	{
		DesignData design = DesignDataManager.GetInstance().GetData() as DesignData;
		if (!design.shippingBadge[recipe.robotId] && design.shippedQuantites[recipe.robotId] >= recipe.sBadgeRequirement)
			design.AchieveShippingBadge(recipe.robotId);
	}

	public virtual void CheckUnifyBadge(Recipe recipe)
	{
		DesignData design = DesignDataManager.GetInstance().GetData() as DesignData;
		FactoryData factory = FactoryDataManager.GetInstance().GetData() as FactoryData;
		if (!design.unifyBadge[recipe.robotId] && factory.robots[recipe.robotId] >= recipe.uBadgeRequirement)
			design.AchieveUnifyBadge(recipe.robotId);
	}

	public virtual void CheckUnifyBadge(RecipeBook recipeBook)
	{
		foreach (Recipe recipe in recipeBook.recipes)
			CheckUnifyBadge(recipe);
	}
}
