/*
 * Abstract base that keeps a Transform for subclasses to map stored coordinates, as TextBlock does
 * with Left and Top.
 */
using System.Windows.Media;

namespace MileNor.Core.PlayMakerPro
{
    public abstract class Shape
    {
        public Shape(Transform transform)
        {
            Transform = transform;
        }

        protected readonly Transform Transform;
    }
}
