/*
 * Starts the game by constructing LegionConflictGame and calling Run.
 */
using LegionConflict;


new LegionConflictGame().Run();
