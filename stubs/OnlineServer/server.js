// Stand-in for the game's node online battle server, which GameNetworkSocketIO reaches at ws://{address}:3000 over
// Socket.IO (EIO=4). That server is a game's server and is not rebuilt: this plain stand-in, on the socket.io package,
// keeps a room for the players matched together, sends each sync to the room once all its players have reached it,
// relays each action to the room as the log and keeps it as the room's history, answers the history on request, and
// tells the room when a player leaves.
// Start: node stubs/OnlineServer/server.js [port]   (port 3000 when none is given; it listens on 127.0.0.1 only)
const http = require('http');
const { Server } = require('socket.io');

const port = Number(process.argv[2] || 3000);
const httpServer = http.createServer();
const io = new Server(httpServer);
// room -> { syncs: { event -> Set of the socket ids that reached it }, history: [{ action_id, action_log }] }
const rooms = new Map();

function members(room) {
	return io.sockets.adapter.rooms.get(room) || new Set();
}

// Sends the sync to the room once every player in it has reached it; the count is of those that reached it.
function sendSyncIfAllReached(room, answer, key) {
	const reached = rooms.get(room).syncs[answer];
	if (reached && reached.size > 0 && [...members(room)].every(id => reached.has(id))) {
		io.to(room).emit(answer, { [key]: String(reached.size) });
		delete rooms.get(room).syncs[answer];
	}
}

const SYNCS = [
	['s_loading_finish_sync', 'c_loading_finish_sync', 'loading_finish_sync_num'],
	['s_battle_start_sync', 'c_battle_start_sync', 'battle_start_sync_num'],
];

io.on('connection', socket => {
	socket.onAny((event, data) => console.log(socket.id, event, JSON.stringify(data)));

	socket.on('s_connection', data => {
		socket.data.userId = data.user_id;
	});

	socket.on('s_join_room', data => {
		const room = String(data.room);
		socket.data.userId = data.user_id;
		socket.data.room = room;
		if (!rooms.has(room)) {
			rooms.set(room, { syncs: {}, history: [] });
		}
		socket.join(room);
		io.to(room).emit('c_room_num', { room_num: String(members(room).size) });
	});

	for (const [event, answer, key] of SYNCS) {
		socket.on(event, () => {
			const room = socket.data.room;
			if (room === undefined) {
				return;
			}
			const syncs = rooms.get(room).syncs;
			(syncs[answer] = syncs[answer] || new Set()).add(socket.id);
			sendSyncIfAllReached(room, answer, key);
		});
	}

	socket.on('s_dungeon_action', data => {
		const room = socket.data.room;
		if (room === undefined) {
			return;
		}
		const history = rooms.get(room).history;
		const entry = { action_id: history.length + 1, action_log: data.log };
		history.push(entry);
		io.to(room).emit('c_action_log', { data: entry });
	});

	// The entry asked for by its action_id, or the latest one.
	socket.on('s_action_log_history', data => {
		const room = socket.data.room;
		const history = room === undefined ? [] : rooms.get(room).history;
		const entry = history.find(item => item.action_id === data.action_id) || history[history.length - 1];
		if (entry) {
			socket.emit('c_action_log_history', { action_log_history: entry });
		}
	});

	socket.on('disconnect', () => {
		const room = socket.data.room;
		if (room === undefined) {
			return;
		}
		console.log(socket.id, 'left room', room);
		io.to(room).emit('c_disconnect', { user_id: String(socket.data.userId) });
		io.to(room).emit('c_room_num', { room_num: String(members(room).size) });
		for (const [, answer, key] of SYNCS) {
			const reached = rooms.get(room).syncs[answer];
			if (reached) {
				reached.delete(socket.id);
			}
			sendSyncIfAllReached(room, answer, key);
		}
	});
});

httpServer.listen(port, '127.0.0.1', () => console.log('online server stand-in listening on 127.0.0.1:' + port));
