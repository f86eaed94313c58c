// Stand-in for DevComponents DotNetBar's AdvTree node, which no registry here serves.
// NodePasser only hands nodes on, so a plain class is enough.
namespace DevComponents.AdvTree
{
    public class Node
    {
    }
}
