/*
 * Wraps a single array declaration inside a DeclarationList and reads or adds its preset values
 * through that list. Each constructor ends with a DeclarationWithoutPreset that has exactly one id
 * with at least one index, as IsArray checks. The third constructor creates the array through
 * ArrayAdd when no declaration of that name exists. Presets are not stored here: every preset call
 * passes the array's Name to the list, so the list is the shared state and the name is the link.
 * GetDeclarations yields the array declaration, then each DeclArrayPreset in the list whose id
 * reference has the same name.
 */
using System.Collections.Generic;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.KrlModelHelper
{
    public class DeclArray : IDeclarationHolder
    {
        readonly DeclarationList declarationList;

        readonly DeclarationWithoutPreset declaration;

        public DeclArray( DeclarationList declarationList, Declaration declaration )
        {
            // Rejects anything IsArray refuses before the cast below, so the cast cannot yield
            // null.
            if( !IsArray( declaration ) )
            {
                throw new System.InvalidOperationException(
                    "IsArray returned false. Maybe the array holds not only 1 id or the declaration is not an DeclarationWithoutPreset." );
            }

            this.declaration = declaration as DeclarationWithoutPreset;
            this.declarationList = declarationList;
        }

        public DeclArray( DeclarationList declarationList, string name )
        {
            Declaration decl = declarationList.GetDeclaration( name );

            // A missing name throws here instead of creating an array; only the constructor that
            // takes a type and sizes can create one.
            if( decl == null )
            {
                throw new System.InvalidOperationException( "An array with that name was not found." );
            }

            if( !IsArray( decl ) )
            {
                throw new System.InvalidOperationException(
                    "IsArray returned false. Maybe the array holds not only 1 id or the declaration is not an DeclarationWithoutPreset." );
            }

            declaration = decl as DeclarationWithoutPreset;
            this.declarationList = declarationList;
        }

        public DeclArray( DeclarationList declarationList, string name, DataType type, params int[] size )
        {
            Declaration decl = declarationList.GetDeclaration( name );

            // An existing declaration is reused as it is, and the given type and sizes are
            // ignored, so a name already declared with other bounds keeps those bounds.
            if( decl != null )
            {
                if( !IsArray( decl ) )
                {
                    throw new System.InvalidOperationException( "A declaration was found but was no array." );
                }

                declaration = decl as DeclarationWithoutPreset;
                this.declarationList = declarationList;
            }
            else
            {
                declaration = declarationList.ArrayAdd( name, type, size );
                this.declarationList = declarationList;
            }
        }

        public Id Id => declaration.Ids[ 0 ];

        public string Name => declaration.Ids[ 0 ].Name;

        public DataType Type => this.declaration.Type;

        public string CommentAfter => declaration.Comment;

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from the returned list does
        /// not change the declaration list.
        /// </summary>
        public List<DeclArrayPreset> Presets => new List<DeclArrayPreset>( declarationList.ArrayGetPresets( Name ) );

        public DeclArrayPreset AddPreset( IConstant preset, params int[] indices )
        {
            return declarationList.ArrayAddPreset( preset, Name, indices );
        }

        public DeclArrayPreset AddPreset( Constant preset, params int[] indices )
        {
            return AddPreset( (IConstant)preset, indices );
        }

        public DeclArrayPreset InsertPresetSorted( IConstant preset, params int[] indices )
        {
            return declarationList.ArrayInsertPresetSorted( preset, Name, indices );
        }

        public DeclArrayPreset InsertPresetSorted( Constant preset, params int[] indices )
        {
            return InsertPresetSorted( (IConstant)preset, indices );
        }

        public DeclArrayPreset GetPreset( params int[] indices )
        {
            return declarationList.ArrayGetPreset( Name, indices );
        }

        public static bool IsArray( Declaration declaration )
        {
            if( !( declaration is DeclarationWithoutPreset ) )
            {
                return false;
            }

            DeclarationWithoutPreset declWoutPre = declaration as DeclarationWithoutPreset;

            if( declWoutPre.Ids.Count != 1 )
            {
                return false;
            }

            if( declWoutPre.Ids[ 0 ].Indices.Count < 1 )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the bound of dimension p, counted from zero: for an array declared with sizes 5
        /// and 3, GetLength(1) gives 3.
        /// </summary>
        public int GetLength( int p )
        {
            return declaration.Id.Indices[ p ];
        }

        public IEnumerable<Declaration> GetDeclarations()
        {
            yield return declaration;

            foreach( Declaration declare in declarationList.Items )
            {
                // Matches presets by the name of their id reference only.
                if( declare is DeclArrayPreset && ( declare as DeclArrayPreset ).IdReference.Name == Name )
                {
                    yield return declare;
                }
            }
        }
    }
}
