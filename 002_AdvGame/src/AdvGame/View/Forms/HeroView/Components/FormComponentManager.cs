/*
 * Keeps an ordered list of components. It updates them from last to first, draws them from first
 * to last while skipping null entries, and removes them by instance or by exact runtime type.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms.HeroView.Components
{
    class FormComponentManager
    {
        private List<ComponentBase> components = new List<ComponentBase>();

        public void Add(ComponentBase component)
        {
            components.Add(component);
        }

        public void Remove(ComponentBase component)
        {
            components.Remove(component);
        }

        public void RemoveByType(Type type)
        {
            components.RemoveAll(o => o.GetType() == type);
        }

        public void Clear()
        {
            components.Clear();
        }

        public void Update(Int32 milliseconds)
        {
            // The reverse loop keeps the indexes of components that are not yet updated valid if
            // an update removes the current or a later entry.
            for (int i = components.Count - 1; i >= 0; i--)
                components[i].Update(milliseconds);
        }

        public void Draw(FGraphics g)
        {
            foreach (ComponentBase component in components)
            {
                if (component != null)
                {
                    component.Draw(g);
                }
            }
        }
    }
}
