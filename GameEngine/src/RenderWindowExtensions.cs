/*
 * Immediate-mode drawing helpers for a RenderWindow, each building or reusing an SFML shape and
 * drawing it at once. Rectangles come from a shared cache keyed by size, and both outline
 * overloads reduce to four DrawLine calls.
 */
using System.Collections.Generic;
using SFML.System;
using SFML.Graphics;
using GameEngine;

namespace GameEngine
{
    public static class RenderWindowExtensions
    {
        /// <summary>
        /// Holds one shape per distinct width and height, kept for the program's lifetime; callers
        /// overwrite its position and color before each draw.
        /// </summary>
        static Dictionary<(int width, int height), RectangleShape> _rectangles = new();
        public static void DrawCircle(this RenderWindow window, Vector2f position, int radius, Color color)
        {
            var shape = new CircleShape(radius) {Position = position, FillColor = color};
            // Moves the origin to the shape's middle, so position is the circle's center; radius
            // 10 gives origin (10, 10).
            shape.Origin = new Vector2f(shape.GetGlobalBounds().Width / 2, shape.GetLocalBounds().Height / 2);
            window.Draw(shape);
        }

        public static void DrawLine(this RenderWindow window, Vector2f startPoint, Vector2f endPoint, Color color)
        {
            Vertex[] line = { new Vertex(startPoint, color), new Vertex(endPoint, color) };
            window.Draw(line, PrimitiveType.Lines);
        }

        public static void DrawRectangle(this RenderWindow window, Vector2f position, int width, int height, Color color)
        {
            // Creates the shape only on the first use of a size, and later calls reuse it.
            if (!_rectangles.ContainsKey((width, height)))
                _rectangles.Add((width, height), new RectangleShape(new Vector2f(width, height)));
            var rectShape = _rectangles[(width, height)];
            rectShape.Position = position;
            rectShape.FillColor = color;
            window.Draw(rectShape);
        }

        public static void DrawRectOutline(this RenderWindow window, Vector2f position, int width, int height, Color color)
        {
            window.DrawLine(position, position + new Vector2f(width, 0), color);
            window.DrawLine(position + new Vector2f(width, 0), position + new Vector2f(width,height), color);
            window.DrawLine(position + new Vector2f(width,height), position + new Vector2f(0,height), color);
            window.DrawLine(position, position + new Vector2f(0,height), color);
        }

        public static void DrawRectOutline(this RenderWindow window, IntRect rect, Color color)
        {
            window.DrawRectOutline(new Vector2f(rect.Left,  rect.Top), rect.Width, rect.Height, color);
        }
    }
}
