using MileNor.Core.DataStructure;
using Xunit;

namespace MileNor.Tests.Core
{
    public class RouteTreeTests
    {
        // The play parser moves the routes that hang off a motion line up to the player's root
        // with SetParent: the node leaves its old parent's children and joins the new one's.
        [Fact]
        public void SetParentMovesANodeBetweenParents()
        {
            var tree = new Tree<string>();
            var motion = tree.Children.Add(new TreeNode<string>("motion"));
            var route = motion.Children.Add(new TreeNode<string>("route"));

            Assert.Same(motion, route.Parent);
            Assert.Equal(2, route.Depth);

            route.SetParent(tree, true);

            Assert.Empty(motion.Children);
            Assert.Contains(route, tree.Children);
            Assert.Same(tree, route.Parent);
            Assert.Equal(1, route.Depth);
        }
    }
}
