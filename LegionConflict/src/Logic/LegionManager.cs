using System;
using System.Collections.Generic;
using System.Linq;
using GameEngine;
using LegionConflict.Logic.Characters;
using LegionConflict.Logic.CardEffects;
using SFML.Audio;
using SFML.Graphics;
using SFML.System;

namespace LegionConflict.Logic
{
    // manages the grid of enemies with the player among them, the running attacks and the leader
    public class LegionManager : GameObject
    {
        public event Action? CardEffectPerformed;
        public event Action? PlayerWon;
        public event Action<Character>? PlayerLost;

        /// <summary>
        /// Number of enemies picked each turn to strike; the pick loop runs this many times even if
        /// fewer enemies are alive, so the same enemy can be picked more than once.
        /// </summary>
        private const int AttackingEnemies = 6;

        private readonly GameSettings _gameSettings;
        private readonly int _numbersInRow;
        private readonly int _rows;
        private readonly Player _player;
        /// <summary>
        /// Indexed [row, col]; the player lives in this grid too, and a null slot means the fighter
        /// there has died or moved away.
        /// </summary>
        private readonly Character?[,] _enemies;
        private ISelector? _currentSelector;
        private Enemy _leader;

        // we use a tuple to know what card was used to create the attack
        private readonly List<(Attack attack, AttackCardType type)> _currentAttacks = new();
        /// <summary>
        /// Filled only by CalculateNextAttackingEnemies and used both to highlight the enemies and
        /// to launch their strikes on the next turn.
        /// </summary>
        private readonly List<Character> _nextAttackingEnemies = new();

        public float PixelWidth => _numbersInRow * _gameSettings.BlockSize.X;

        public LegionManager(GameSettings gameSettings, int numbersInRow, int rows, Player player)
        {
            _gameSettings = gameSettings;
            _numbersInRow = numbersInRow;
            _rows = rows;
            _player = player;
            // Every slot starts null and Initialize fills all of them, so nothing should read the
            // grid before Initialize runs.
            _enemies = new Character[_rows, _numbersInRow];
        }

        // generates enemies / player based on row and col (we want to have more enemies in the first row etc.)
        private static int Generator(int row, int col)
        {
            // The player takes this one cell, so the grid must have at least four columns or the
            // player is never placed.
            if (row == 0 && col == 3) return 0; // player start
            if (row < 3) return 1; // more black ninjas in top rows
            if (row % 2 == 0) return 3; // more samurais in even rows

            return 2; // more knights in odd rows
        }

        public override void Initialize()
        {
            // run generator to determine enemies
            for (int row = 0; row < _rows; row++)
            {
                for (int col = 0; col < _numbersInRow; col++)
                {
                    // generate enemy based on col and row
                    Character character = Generator(row, col) switch
                    {
                        0 => _player,
                        1 => Enemy.BlackNinja(_gameSettings),
                        2 => Enemy.Knight(_gameSettings),
                        3 => Enemy.Samurai(_gameSettings),
                        _ => Enemy.BlackNinja(_gameSettings)
                    };

                    // position and init not player
                    if (character != _player)
                    {
                        // Grid cells map to pixels as the manager's position plus col and row
                        // times the block size; CurrentAttackOnAttackFinished relies on the same
                        // mapping to turn a landing point back into a cell.
                        character.Position = Position + new Vector2f(col * _gameSettings.BlockSize.X, row * _gameSettings.BlockSize.Y);
                        character.Initialize();
                    }
                    else
                    {
                        // position player
                        _player.Position = Position + new Vector2f(col * _gameSettings.BlockSize.X, row * _gameSettings.BlockSize.Y);
                        // do not initialize for now, because this messes with the player's sprite
                    }

                    _enemies[row, col] = character;
                }
            }

            // build leader
            _leader = new Enemy(_gameSettings, "character:leader")
            {
                Position = Position + new Vector2f(_gameSettings.BlockSize.X * (_numbersInRow - 1) / 2f, _gameSettings.BlockSize.Y * (_rows + 1))
            };
            _leader.Initialize();

            // Needs the grid filled first, because the random pick loops until it lands on a live
            // enemy.
            CalculateNextAttackingEnemies();
        }

        public override void Update(float deltaTime)
        {
            _leader.Update(deltaTime);
            _currentSelector?.Update(deltaTime);
            // Attacks move before the enemies are updated, so hits are checked against this
            // frame's attack positions.
            UpdateAttacks(deltaTime);
            UpdateEnemies(deltaTime);
            // The player has won once it is less than 10 pixels above the bottom edge of the grid.
            if (_player.Position.Y > Position.Y + _rows * _gameSettings.BlockSize.Y - 10)
                PlayerWon?.Invoke();
            if (_player.Defense <= 0)
                if (_enemies.Cast<Character>().First(e => e != null) is { } character)
                    PlayerLost?.Invoke(character);
        }

        // update all enemies by deltatime - this is also the place where we check if attacks hit the enemies
        // and if so, we perform the attacks
        private void UpdateEnemies(float deltaTime)
        {
            for (int row = 0; row < _rows; row++)
            {
                for (int col = 0; col < _numbersInRow; col++)
                {
                    // get enemy at index
                    var enemy = _enemies[row, col];

                    // move enemies that are not player
                    if (enemy != _player &&
                        enemy != null) // player cannot move (only gets dmg from attacks)
                        enemy.Update(deltaTime);

                    // get current attacks for performing
                    var attacksSnapshot = new List<(Attack, AttackCardType)>(_currentAttacks);

                    // we check attacks that are created
                    foreach (var (attack, attackType) in attacksSnapshot)
                    {
                        // an attack never hits its own source
                        if (enemy == null || attack.AttackSource == enemy) continue;

                        if (!attack.CollisionRect.Intersects(enemy.CollisionRect)) continue;

                        // perform attack
                        attackType.PerformEffect(enemy);

                        // A hit that kills clears the slot at once, so later cells and frames
                        // never see the dead character; a hit that does not kill ends the attack
                        // right away.
                        if (enemy.Defense <= 0)
                        {
                            _enemies[row, col] = null;
                            // One scream in four on average uses the second sound, which plays
                            // quieter.
                            var soundPath = s_random.Next() % 4 == 0 ? "sound:scream-2" : "sound:scream-1";
                            new Sound(AssetManager.Instance.Sounds[soundPath])
                            {
                                Volume = soundPath == "sound:scream-2" ? 10 : 30
                            }.Play();

                            // set player out of action
                            if (enemy == _player) _player.Active = false;
                        }
                        else
                            attack.ForceFinish();
                    }

                    attacksSnapshot.Clear();

                    // check if enemy is at leader position and end game
                    if (enemy != null && enemy != _player && enemy.Position.Y > Position.Y + _rows * _gameSettings.BlockSize.Y - 10)
                        PlayerLost?.Invoke(enemy);
                }
            }
        }

        // gets random index of an enemy that is still alive
        private (int row, int col) GetNextEnemyIndex()
        {
            Character? enemy = null;
            int row = 0, col = 0;

            // Loops until it finds a cell that holds a live enemy, so it never returns if no
            // enemies are left.
            while (enemy == null || enemy == _player)
            {
                // The upper bound of Next is exclusive, so rows and columns cover the whole grid.
                row = s_random.Next(0, _rows);
                col = s_random.Next(0, _numbersInRow);
                enemy = _enemies[row, col];
            }

            return (row, col);
        }

        private static Random s_random = new();

        // move attacks forward by deltatime, called in update
        private void UpdateAttacks(float deltaTime)
        {
            // create snapshot of list, because we are going to remove from it and C# does not like that
            // we could also use a different file structure but this is more relaxed
            var currentAttacksSnapshot = new List<(Attack, AttackCardType)>(_currentAttacks);

            // update attacks
            foreach (var (attack, _) in currentAttacksSnapshot)
            {
                attack.Update(deltaTime);

                // if at target, should go toward leader
                if (attack.Position.Y - Position.Y + _gameSettings.BlockSize.Y > _gameSettings.BlockSize.Y * _rows)
                {
                    attack.Direction = Utils.Normalize(_leader.Position - attack.Position);
                    attack.Target = _leader.Position;
                }
            }

            currentAttacksSnapshot.Clear();
        }

        // draws all current things
        public override void Draw(RenderWindow window)
        {
            // The enemies picked to strike next are highlighted before the characters are drawn,
            // so the highlight sits underneath their sprites.
            foreach (var character in _nextAttackingEnemies)
            {
                var color = new Color(167, 139, 250); // violetish
                window.DrawRectangle(character.Position, (int)_gameSettings.BlockSize.X, (int)_gameSettings.BlockSize.Y, color);
            }

            _currentSelector?.Draw(window);

            for (int row = 0; row < _rows; row++)
            {
                for (int col = 0; col < _numbersInRow; col++)
                {
                    _enemies[row, col]?.Draw(window);
                }
            }

            _leader.Draw(window);

            foreach ((Attack attack, AttackCardType _) in _currentAttacks)
            {
                attack.Draw(window);
            }
        }

        // executes a card; attack cards first need a direction selection
        public void PerformCardEffect(CardType cardType)
        {
            if (cardType is AttackCardType attackCard)
            {
                // attacks need a selection anyway
                _currentSelector = attackCard.Selector;
                // The handler removes itself when it runs, so a card played again attacks once.
                Action? onSelectionFinished = null;
                _currentSelector.SelectionFinished += onSelectionFinished = () =>
                {
                    attackCard.Selector.SelectionFinished -= onSelectionFinished;
                    // create attack in the selected direction
                    if (attackCard == null) throw new AccessViolationException("AttackCard is null but attackcard selection is finished");
                    if (attackCard.SelectedDirection == null) throw new AccessViolationException("Attack has no direction after selection is finisehd");

                    _currentSelector.Active = false;
                    // The attack is aimed at the cell Range blocks away in the chosen direction;
                    // the step uses BlockSize.X on both axes, so it assumes square blocks.
                    var attack = new Attack(_gameSettings.BlockSize, attackCard.SelectedDirection.Value, 
                                            attackCard.EffectSource.Position + attackCard.SelectedDirection.Value * (attackCard.Range * _gameSettings.BlockSize.X), 
                                            attackCard.EffectSource);
                    attack.Initialize();
                    attack.AttackFinished += CurrentAttackOnAttackFinished;
                    _currentAttacks.Add((attack, attackCard));

                    // trigger attack from enemies
                    PerformEnemyAttack();
                };
                return;
            }

            // other cards take effect on the player directly
            cardType.PerformEffect(_player);
            CardEffectPerformed?.Invoke();
            PerformEnemyAttack();
            // Non-attack cards pick the next attackers right away; attack cards do it when the
            // player's attack finishes.
            CalculateNextAttackingEnemies();
        }

        // the enemies chosen for this turn attack one block downward; an enemy picked twice
        // strikes once, and one killed since it was picked not at all
        private void PerformEnemyAttack()
        {
            foreach (var enemy in _nextAttackingEnemies.Distinct().Where(enemy => enemy.Defense > 0))
            {
                var attack = new Attack(_gameSettings.BlockSize, new Vector2f(0, 1), enemy.Position + new Vector2f(0, 1) * _gameSettings.BlockSize.X, enemy);
                attack.Initialize();
                attack.AttackFinished += CurrentAttackOnAttackFinished;
                // Each enemy strike gets its own attack type with no directions, damage 1, range
                // 1, so one hit takes one defense point or one protection level.
                _currentAttacks.Add((attack, new AttackCardType(_gameSettings, Array.Empty<Vector2f>(), 1, 1, enemy)));
            }
        }

        /// <summary>
        /// Runs for every finished attack, from the player or an enemy; the source moves into the
        /// cell where the attack ended, which is how fighters move on the grid.
        /// </summary>
        private void CurrentAttackOnAttackFinished(Attack attack)
        {
            // recover selector
            if (_currentSelector != null)
            {
                _currentSelector.Active = true;
                _currentSelector = null;
            }

            attack.AttackFinished -= CurrentAttackOnAttackFinished;

            // move source to that position in enemy 2dim array; rounded, because an attack stops a
            // few pixels past a cell's edge, which truncation counts one cell too far going left
            var row = (int)MathF.Round((attack.Position.Y - Position.Y) / _gameSettings.BlockSize.Y);
            var col = (int)MathF.Round((attack.Position.X - Position.X) / _gameSettings.BlockSize.X);
            // An attack that ends outside the grid, such as one that flew on toward the leader,
            // moves nobody.
            if (row >= 0 && col >= 0 && row < _enemies.GetLength(0) && col < _enemies.GetLength(1))
            {
                for (int i = 0; i < _enemies.GetLength(0); i++)
                {
                    for (int j = 0; j < _enemies.GetLength(1); j++)
                    {
                        // The grid holds only one entry per character, so clearing the old slot
                        // and filling the new one moves that character. Whatever stood in the
                        // target cell is overwritten.
                        if (_enemies[i, j] == attack.AttackSource)
                        {
                            _enemies[i, j] = null; // de-assign this character
                            _enemies[row, col] = attack.AttackSource;
                        }
                    }
                }
            }

            // remove attack
            var type = _currentAttacks.Find(item => item.attack == attack).type;
            _currentAttacks.Remove((attack, type));

            // after move is finished, calculate next attacking enemies if attack was from player
            if (attack.AttackSource == _player)
            {
                CardEffectPerformed?.Invoke();
                CalculateNextAttackingEnemies();
            }
        }

        // calculates {AttackingEnemies} new enemies that can attack - called at start and after the player's card took effect
        private void CalculateNextAttackingEnemies()
        {
            _nextAttackingEnemies.Clear();
            for (int i = 0; i < AttackingEnemies; i++)
            {
                // get index at random
                var (row, col) = GetNextEnemyIndex();
                // Cannot be null, because GetNextEnemyIndex only returns occupied cells.
                var enemy = _enemies[row, col] ?? throw new AccessViolationException("Enemy was null???");
                _nextAttackingEnemies.Add(enemy);
            }
        }
    }
}
