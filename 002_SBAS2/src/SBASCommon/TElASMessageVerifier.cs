/*
 * Abstract base carrying an integer result, set by the constructor and changeable through Result,
 * with a nested MetaClass singleton that reports the type.
 */
using System;

namespace SBASCommon
{
    public abstract class TElASMessageVerifier
    {
        public class MetaClass
        {
            protected internal MetaClass()
            {
            }

            public static MetaClass Instance { get { return instance; } }

            internal static readonly MetaClass instance = new MetaClass();

            public virtual Type ActualType { get { return typeof(TElASMessageVerifier); } }

            /// <summary>
            /// Always throws on the base type, as an abstract class cannot be created.
            /// </summary>
            protected internal virtual object @new(int AResult)
            {
                throw new Exception("Abstract Class");
            }
        }

        protected internal TElASMessageVerifier(int AResult)
        {
            FResult = AResult;
        }

        public virtual MetaClass GetMetaClass() { return MetaClass.instance; }

        public int Result { get { return FResult; } set { FResult = value; } }

        protected internal int FResult;
    }
}
