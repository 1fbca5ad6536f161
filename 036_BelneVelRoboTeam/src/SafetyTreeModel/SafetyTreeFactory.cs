/*
 * Creates a safety tree for the requested type and gives it a node factory, a data accessor over
 * the static ObjectStore, the type itself and the caller's constraint parameters. ObjectStore is
 * read on each call, so it has to be assigned beforehand for the accessor to use it. An enum value
 * outside the handled cases throws ArgumentOutOfRangeException.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.RoboTeam.SafetyTreeModel.BinaryTree;
using BelneVel.RoboTeam.SafetyTreeModel.Interfaces;

namespace BelneVel.RoboTeam.SafetyTreeModel
{
    public static class SafetyTreeFactory
    {
        public static IObjectStore ObjectStore { get; set; }

        public static ISafetyTree GetSafetyTree(SafetyTreeType treeType, params object[] parameters)
        {
            ISafetyTree tree;
            ObjectStoreDataAccessor dataAccessor;
            ISafetyNodeFactory nodeFactory;

            dataAccessor = new ObjectStoreDataAccessor { ObjectStore = ObjectStore };

            switch (treeType)
            {
                case SafetyTreeType.Default:
                    tree = new SafetyTree();
                    nodeFactory = new DefaultSafetyNodeFactory();
                    break;
                case SafetyTreeType.Binary:
                    throw new NotImplementedException("BinaryTreeNotImplemented");
                default:
                    throw new ArgumentOutOfRangeException("treeType");
            }

            tree.SafetyTreeType = treeType;
            tree.NodeFactory = nodeFactory;
            tree.DataAccessor = dataAccessor;
            // The params array is passed on to SetConstraints unchanged, so its contents are
            // interpreted by the tree.
            tree.SetConstraints(parameters);
            return tree;
        }
    }
}
